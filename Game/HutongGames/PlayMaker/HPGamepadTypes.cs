using System;

namespace HutongGames.PlayMaker {

    /// <summary>
    /// Unity enums can't be used in playmaker states, so these are duplicated here
    /// </summary>
    [Serializable]
    public enum GamepadButton
    {
        /// <summary>
        /// States store the index, so members must keep their order.
        /// </summary>
        ButtonNorth,
        ButtonEast,
        ButtonWest,
        ButtonSouth,
        LeftTrigger,
        RightTrigger,
        LeftShoulder,
        RightShoulder,
        SelectButton,
        StartButton
    }


    [Serializable]
    public enum GamepadStick
    {
        /// <summary>
        /// States store the index, so members must keep their order.
        /// </summary>
        LeftStick,
        RightStick,
        DPad
    }
}
