// Stand-in for CRIWARE's CriAtom (the audio device): each category's volume is kept where a test or the example can read it back.
using System.Collections.Generic;

namespace CriWare
{
    public static class CriAtom
    {
        private static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();

        public static void SetCategoryVolume(string name, float volume)
        {
            categoryVolumes[name] = volume;
        }

        /// <summary>The volume last set for the category; 1 (full) for one never set.</summary>
        public static float GetCategoryVolume(string name)
        {
            return categoryVolumes.TryGetValue(name, out float volume) ? volume : 1f;
        }

        internal static void Reset()
        {
            categoryVolumes.Clear();
        }
    }
}
