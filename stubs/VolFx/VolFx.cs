// Stand-in for the VolFx layer the passes build on (VolFxProc and its Pass, RenderTarget, Utils, ShaderName, CurveRange): VolFxProc plays the render feature's part, one camera frame at a time.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

namespace Nordarex.GLAMOR.VolFx
{
    /// <summary>Names the shader a pass's own material (Pass._material) is made from.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ShaderNameAttribute : Attribute
    {
        public readonly string name;

        public ShaderNameAttribute(string name) { this.name = name; }
    }

    /// <summary>Inspector range of a curve field; no run-time behaviour.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CurveRangeAttribute : PropertyAttribute
    {
        public CurveRangeAttribute(float minX, float minY, float maxX, float maxY) { }
    }

    /// <summary>A temporary render target known by name: Get asks the buffer for it at a size, Release gives it back.</summary>
    public class RenderTarget
    {
        public int Id { get; private set; }
        public RTHandle Handle { get; private set; }

        public RenderTarget Allocate(string name)
        {
            Id = Shader.PropertyToID(name);
            Handle = new RTHandle(name);
            return this;
        }

        public void Get(CommandBuffer cmd, in RenderTextureDescriptor desc, FilterMode filterMode = FilterMode.Bilinear)
        {
            cmd.GetTemporaryRT(Id, desc, filterMode);
            Handle.rt = new RenderTexture(desc) { name = Handle.name, filterMode = filterMode };
        }

        public void Release(CommandBuffer cmd) => cmd.ReleaseTemporaryRT(Id);

        public static implicit operator RTHandle(RenderTarget target) => target.Handle;
    }

    /// <summary>
    /// The render feature: new VolFxProc(passes) makes each pass's material from its [ShaderName], gives it
    /// the volume stack and runs its Init once. Render(camera, ...) is one camera frame: the stack is blended
    /// from the scene's active Volumes, then each pass is asked Validate(its material) and, when that returns
    /// true, Invoke and then Cleanup. The frame's recorded CommandBuffer is returned.
    /// </summary>
    public class VolFxProc
    {
        public readonly List<Pass> passes;
        public readonly VolumeStack stack = new VolumeStack();

        public VolFxProc(params Pass[] passes)
        {
            this.passes = new List<Pass>(passes);
            foreach (Pass pass in passes)
            {
                ShaderNameAttribute shader = pass.GetType().GetCustomAttribute<ShaderNameAttribute>();
                pass.Setup(stack, shader == null ? null : new Material(new Shader(shader.name)) { name = shader.name });
                pass.Init();
            }
        }

        public CommandBuffer Render(Camera camera, int width, int height, bool isRG = false)
        {
            CommandBuffer cmd = new CommandBuffer { name = "VolFx" };
            RenderTextureDescriptor desc = new RenderTextureDescriptor(width, height, camera.allowHDR ? RenderTextureFormat.DefaultHDR : RenderTextureFormat.Default);
            RenderingData data = new RenderingData { cameraData = new CameraData { camera = camera, cameraTargetDescriptor = desc } };
            RTHandle source = new RTHandle("_CameraColorAttachmentA", new RenderTexture(desc) { name = "_CameraColorAttachmentA" });
            RTHandle dest = new RTHandle("_CameraColorAttachmentB", new RenderTexture(desc) { name = "_CameraColorAttachmentB" });
            stack.Update();
            foreach (Pass pass in passes)
            {
                if (!pass.Validate(pass._material)) continue;
                pass.Invoke(cmd, source, dest, new ScriptableRenderContext(), ref data, desc, isRG);
                pass.Cleanup(cmd);
            }
            return cmd;
        }

        public abstract class Pass : ScriptableObject
        {
            protected internal Material _material;

            protected internal VolumeStack Stack { get; internal set; }

            internal void Setup(VolumeStack stack, Material material)
            {
                Stack = stack;
                _material = material;
            }

            public virtual void Init() { }

            /// <summary>Whether the pass runs this frame; it may upload settings to mat.</summary>
            public abstract bool Validate(Material mat);

            /// <summary>By default the source goes through the pass's own material to dest.</summary>
            public virtual void Invoke(CommandBuffer cmd, RTHandle source, RTHandle dest, ScriptableRenderContext context, ref RenderingData renderingData, RenderTextureDescriptor descA, bool isRG)
            {
                Utils.Blit(cmd, source, dest, _material, 0);
            }

            public virtual void Cleanup(CommandBuffer cmd) { }
        }
    }
}

/// <summary>The blit helpers the passes call (imported with `using static Utils;`).</summary>
public static class Utils
{
    /// <summary>invert (a vertical flip) makes no difference to what is recorded.</summary>
    public static void Blit(CommandBuffer cmd, RTHandle source, RTHandle dest, Material material, int pass, bool invert = false) => cmd.Blit(source, dest, material, pass);

    public static void JustBlitA(CommandBuffer cmd, RenderTexture source, Nordarex.GLAMOR.VolFx.RenderTarget dest) => cmd.Blit(source, dest.Handle);

    public static void JustBlitC(CommandBuffer cmd, Nordarex.GLAMOR.VolFx.RenderTarget source, Nordarex.GLAMOR.VolFx.RenderTarget dest, Material material, int pass) => cmd.Blit(source.Handle, dest.Handle, material, pass);
}
