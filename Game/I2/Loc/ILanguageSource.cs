/*
 * Exposes a LanguageSourceData that implementers can both read and replace.
 */
using UnityEngine;

namespace I2.Loc
{
    public interface ILanguageSource
    {
        LanguageSourceData SourceData { get; set; }
    }
}
