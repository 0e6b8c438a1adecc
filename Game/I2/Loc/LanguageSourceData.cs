namespace I2.Loc
{
    /// <summary>
    /// The localization data an ILanguageSource owns; no member is used by the code yet.
    /// </summary>
    public class LanguageSourceData
    {
    }
}
