/*
 * A byte-sized flag with the values 1 and 2, so zero names neither.
 */
namespace I2.Loc
{
	public enum TranslationFlag : byte
	{
		Normal = 1,
		AutoTranslated = 2
	}
}
