// Stand-in for UnityEngine's render targets and camera projection (RenderTexture, RenderTextureDescriptor, formats, GL, Camera matrices): sizes and formats are kept; no pixels exist.
using System;

namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, DefaultHDR = 9 }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

    [Flags]
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public struct RenderTextureDescriptor
    {
        public int width;
        public int height;
        public int depthBufferBits;
        public RenderTextureFormat colorFormat;
        public Experimental.Rendering.GraphicsFormat depthStencilFormat;

        public RenderTextureDescriptor(int width, int height) : this(width, height, RenderTextureFormat.Default) { }

        public RenderTextureDescriptor(int width, int height, RenderTextureFormat colorFormat)
        {
            this.width = width;
            this.height = height;
            this.colorFormat = colorFormat;
            depthBufferBits = 0;
            depthStencilFormat = Experimental.Rendering.GraphicsFormat.None;
        }
    }

    public partial class RenderTexture : Texture
    {
        /// <summary>The target GL calls act on; null is the screen.</summary>
        public static RenderTexture active;

        public RenderTextureDescriptor descriptor;
        public FilterMode filterMode;

        public RenderTexture(RenderTextureDescriptor descriptor) { this.descriptor = descriptor; }

        public int width => descriptor.width;
        public int height => descriptor.height;
    }

    /// <summary>Immediate-mode calls; with no pixels there is nothing to clear.</summary>
    public static partial class GL
    {
        public static void ClearWithSkybox(bool clearDepth, Camera camera) { }
    }

    public partial struct Matrix4x4
    {
        public Vector4 GetRow(int index) => new Vector4(this[index, 0], this[index, 1], this[index, 2], this[index, 3]);

        public void SetRow(int index, Vector4 row)
        {
            this[index, 0] = row.x;
            this[index, 1] = row.y;
            this[index, 2] = row.z;
            this[index, 3] = row.w;
        }

        /// <summary>OpenGL-style projection, as Unity's camera uses.</summary>
        public static Matrix4x4 Perspective(float fov, float aspect, float zNear, float zFar)
        {
            float f = 1f / (float)Math.Tan(fov * Mathf.Deg2Rad / 2f);
            Matrix4x4 m = new Matrix4x4();
            m.SetRow(0, new Vector4(f / aspect, 0f, 0f, 0f));
            m.SetRow(1, new Vector4(0f, f, 0f, 0f));
            m.SetRow(2, new Vector4(0f, 0f, (zFar + zNear) / (zNear - zFar), 2f * zFar * zNear / (zNear - zFar)));
            m.SetRow(3, new Vector4(0f, 0f, -1f, 0f));
            return m;
        }
    }

    public partial class Camera
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        /// <summary>
        /// Stays 16:9 until it is assigned; Unity's camera works this value out from the screen or
        /// target texture size unless a script sets it.
        /// </summary>
        public float aspect = 16f / 9f;
        public bool allowHDR = true;
        public DepthTextureMode depthTextureMode;

        public Matrix4x4 projectionMatrix => Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);

        /// <summary>World to camera space; camera space looks down -Z, as in OpenGL.</summary>
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Vector3 p = transform.position, r = transform.right, u = transform.up, f = -transform.forward;
                Matrix4x4 m = new Matrix4x4();
                m.SetRow(0, new Vector4(r.x, r.y, r.z, -Vector3.Dot(r, p)));
                m.SetRow(1, new Vector4(u.x, u.y, u.z, -Vector3.Dot(u, p)));
                m.SetRow(2, new Vector4(f.x, f.y, f.z, -Vector3.Dot(f, p)));
                return m;
            }
        }

        /// <summary>x and y 0..1 across the view, z the distance in front of the camera (negative behind it).</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector4 clip = (projectionMatrix * worldToCameraMatrix).MultiplyPoint4(new Vector4(position.x, position.y, position.z, 1f));
            return new Vector3((clip.x / clip.w + 1f) / 2f, (clip.y / clip.w + 1f) / 2f, clip.w);
        }
    }
}

namespace UnityEngine.Experimental.Rendering
{
    public enum GraphicsFormat { None = 0 }
}
