/*
 * Contract for a shader value that can reset and apply itself, reporting the outcome as a bool.
 */
namespace TelroRex.HealthBars
{
    public interface IShaderProperty
    {
        void Reset();
        void ResetToDefault();
        bool ApplyToShader(bool ignoreDirty);
    }
}
