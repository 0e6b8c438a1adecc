/*
 * Groups the option enums used by tweens: where position, rotation and scale targets come from,
 * how a value target is read, the looping style, the tween direction and the rotation
 * interpolation. Each enum counts from zero in declaration order.
 */
namespace HutongGames.PlayMaker.TweenEnums {
    public enum PositionOptions {
        CurrentPosition,
        WorldPosition,
        LocalPosition,
        WorldOffset,
        LocalOffset,
        TargetGameObject
    }

    public enum RotationOptions {
        CurrentRotation,
        WorldRotation,
        LocalRotation,
        WorldOffsetRotation,
        LocalOffsetRotation,
        MatchGameObjectRotation
    }

    public enum ScaleOptions {
        CurrentScale,
        LocalScale,
        MultiplyScale,
        AddToScale,
        MatchGameObject
    }

    public enum TargetValueOptions {
        CurrentValue,
        Offset,
        Value
    }

    public enum LoopType {
        None,
        Loop,
        PingPong
    }

    public enum TweenDirection {
        To,
        From
    }

    public enum RotationInterpolation {
        Spherical,
        Linear
    }
}
