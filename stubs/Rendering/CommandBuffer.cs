// Stand-in for the render pipeline's command recording (UnityEngine.Rendering: CommandBuffer, RTHandle, RenderTargetIdentifier, ProfilingSampler, ScriptableRenderContext): a buffer records what is asked of it, so a run can read it.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    /// <summary>Names a render target; two identifiers of the same name are the same target.</summary>
    public struct RenderTargetIdentifier
    {
        public readonly string name;

        public RenderTargetIdentifier(string name) { this.name = name; }

        public static implicit operator RenderTargetIdentifier(int nameID) => new RenderTargetIdentifier(Shader.IDToName(nameID));
        public static implicit operator RenderTargetIdentifier(string name) => new RenderTargetIdentifier(name);
        public static implicit operator RenderTargetIdentifier(Texture texture) => new RenderTargetIdentifier(texture == null ? "null" : texture.name);

        public override string ToString() => name;
    }

    public partial class RTHandle
    {
        public readonly string name;
        public RenderTexture rt;

        public RTHandle(string name, RenderTexture rt = null)
        {
            this.name = name;
            this.rt = rt;
        }

        public static implicit operator RenderTargetIdentifier(RTHandle handle) => new RenderTargetIdentifier(handle.name);
    }

    /// <summary>One recorded blit: from source to dest through material's pass (material null, pass -1: a plain copy).</summary>
    public struct BlitCall
    {
        public RenderTargetIdentifier source;
        public RenderTargetIdentifier dest;
        public Material material;
        public int pass;
    }

    public partial class CommandBuffer
    {
        public string name = "";

        /// <summary>Everything asked, in order, as lines: "Blit a -> b (pass 3)", "SetGlobalTexture _X = a", "GetTemporaryRT a 960x540 Bilinear", "ReleaseTemporaryRT a", "BeginSample n", "EndSample n".</summary>
        public readonly List<string> log = new List<string>();
        public readonly List<BlitCall> blits = new List<BlitCall>();
        public readonly Dictionary<string, RenderTargetIdentifier> globalTextures = new Dictionary<string, RenderTargetIdentifier>();

        public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest, Material mat = null, int pass = -1)
        {
            blits.Add(new BlitCall { source = source, dest = dest, material = mat, pass = pass });
            log.Add($"Blit {source} -> {dest} (pass {pass})");
        }

        public void SetGlobalTexture(string name, RenderTargetIdentifier value)
        {
            globalTextures[name] = value;
            log.Add($"SetGlobalTexture {name} = {value}");
        }

        public void GetTemporaryRT(int nameID, RenderTextureDescriptor desc, FilterMode filter) =>
            log.Add($"GetTemporaryRT {Shader.IDToName(nameID)} {desc.width}x{desc.height} {filter}");

        public void ReleaseTemporaryRT(int nameID) => log.Add("ReleaseTemporaryRT " + Shader.IDToName(nameID));
        public void BeginSample(string name) => log.Add("BeginSample " + name);
        public void EndSample(string name) => log.Add("EndSample " + name);
    }

    public partial class ProfilingSampler
    {
        public readonly string name;

        public ProfilingSampler(string name) { this.name = name; }

        public void Begin(CommandBuffer cmd) => cmd.BeginSample(name);
        public void End(CommandBuffer cmd) => cmd.EndSample(name);
    }

    /// <summary>Passed through to the passes; nothing is submitted.</summary>
    public partial struct ScriptableRenderContext
    {
    }
}
