// Stand-in for the Universal Render Pipeline's types the scripts use (UnityEngine.Rendering.Universal): the two post effects, RenderingData with its camera data, RenderingUtils.
using UnityEngine.Rendering;

namespace UnityEngine.Rendering.Universal
{
    public sealed partial class LensDistortion : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0f, -1f, 1f);
    }

    public sealed partial class ColorAdjustments : VolumeComponent
    {
        public ClampedFloatParameter hueShift = new ClampedFloatParameter(0f, -180f, 180f);
    }

    /// <summary>The camera being rendered and its target.</summary>
    public partial struct CameraData
    {
        public Camera camera;
        public RenderTextureDescriptor cameraTargetDescriptor;

        public Matrix4x4 GetViewMatrix(int viewIndex = 0) => camera.worldToCameraMatrix;
        public Matrix4x4 GetProjectionMatrix(int viewIndex = 0) => camera.projectionMatrix;
    }

    public partial struct RenderingData
    {
        public CameraData cameraData;
    }

    public static partial class RenderingUtils
    {
    }
}
