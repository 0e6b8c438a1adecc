using System;

namespace DungeonArchitect
{
    /// <summary>
    /// One debug label of DebugText3D; nothing reads its contents yet.
    /// </summary>
    [Serializable]
    public struct DebugTextItem {
    }
}
