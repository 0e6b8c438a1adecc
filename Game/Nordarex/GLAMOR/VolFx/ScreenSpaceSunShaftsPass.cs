/*
 * Renders screen-space sun shafts as a VolFx pass driven by a ScreenSpaceSunShaftsVol volume
 * component. Invoke picks the shafts material in order: the volume's material, then the Resources
 * asset, then a material made from the shader. It sets the target descriptor to ARGB32 with no
 * depth and hands everything to RenderShafts. RenderShafts can switch to a noise material, builds
 * a low-resolution shaft source from the skybox or the depth texture, blurs it radially between
 * two targets, and composites it onto the destination with one of two blend passes. Invoke reads
 * the volume component that Validate caches, and relies on targets and the sampler allocated by
 * Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using static Utils;

namespace Nordarex.GLAMOR.VolFx
{
    [ShaderNameAttribute("Hidden/VolFx/EyeAdaptGLAMOR")]

    public class ScreenSpaceSunShaftsPass : VolFxProc.Pass
    {
        /// <summary>
        /// Property IDs are hashed once, so calls made every frame don't look up strings.
        /// </summary>
        internal static readonly int _Params = Shader.PropertyToID("_Params");
        internal static readonly int _Speed = Shader.PropertyToID("_Speed");
        internal static readonly int _ScaleOffsetRes = Shader.PropertyToID("_ScaleOffsetRes");

        internal static readonly int _ExposureCompensation = Shader.PropertyToID("_ExposureCompensation");
        internal static readonly int _AutoExposure = Shader.PropertyToID("_AutoExposure");
        internal static readonly int _DebugWidth = Shader.PropertyToID("_DebugWidth");

        public enum ValueMode
        {
            Luma,
            Brightness,
        }

        /// <summary>
        /// Sets how many downsample targets Init allocates; the upsample array gets one fewer, so 7
        /// gives seven down and six up targets.
        /// </summary>
        [Range(3, 14)]
        public int _samples = 7;

        [CurveRange(0, 0, 1, 3)]
        public AnimationCurve _scatter = new AnimationCurve(new Keyframe(0.0f, 0.8594513f, 0f, 0.16878475f, 0f, 0.9040921f), new Keyframe(1.0f, 2.1807241f, 7.417095f, 1.3360401f, 0.060102284f, 0f));

        [CurveRange(0, 0, 1, 1)]
        public AnimationCurve _flicker = new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(0.5f, 0.77f), new Keyframe(1.0f, 1.0f))
        { postWrapMode = WrapMode.Loop };
        public float _flickerPeriod = 7;
        public Vector4 cloudsSpeed = new Vector4(1, 1, 1, 1);

        ComputeShader m_EyeCompute;
        ComputeBuffer m_HistogramBuffer;
        readonly RenderTexture[] m_AutoExposurePool = new RenderTexture[2];
        int m_AutoExposurePingPing = 0;
        RenderTexture m_CurrentAutoExposure;

        RenderTexture m_DebugHistogram;

        static uint[] s_EmptyHistogramBuffer;


        public void ResetHistory()
        {
        }

        const int k_HistogramBins = 64;
        const int k_HistogramThreadX = 16;
        const int k_HistogramThreadY = 16;

        /// <summary>
        /// Maps a log range to a scale and offset so that logMin lands on 0 and logMax on 1; logMin
        /// -10 and logMax 10 give rcpLogRange 0.05 and offset 0.5, with the context size floored
        /// into zw. logMax must differ from logMin, or the reciprocal is infinite.
        /// </summary>
        Vector4 GetHistogramScaleOffsetRes(float logMin, float logMax, int contextWidth, int contextHeight)
        {
            float logRange = logMax - logMin;
            float rcpLogRange = 1f / logRange;
            float logMinRcpLogRange = -logMin * rcpLogRange;

            return new Vector4(
                rcpLogRange,
                logMinRcpLogRange,
                Mathf.Floor(contextWidth / 1.0f),
                Mathf.Floor(contextHeight / 1.0f)
            );
        }



        /// <summary>
        /// Setting the sample count runs Init again, so the mip arrays are reallocated at the new
        /// length.
        /// </summary>
        public int Samples
        {
            get { return _samples; }
            set { _samples = value; Init(); }
        }
        /// <summary>
        /// Allocates the named render targets and the mip chains sized from _samples, creates the
        /// profiling sampler that Invoke begins and ends, then syncs the material keywords.
        /// </summary>
        public override void Init()
        {
            _rtTMP = new RenderTarget().Allocate("_rtTMP");
            lrColorB = new RenderTarget().Allocate("lrColorB");
            m_TemporaryColorTexture = new RenderTarget().Allocate("m_TemporaryColorTexture");
            lrDepthBuffer = new RenderTarget().Allocate("lrDepthBuffer");
            tmpBuffer = new RenderTarget().Allocate("tmpBuffer");

            _mipDown = new RenderTarget[_samples];
            _mipUp = new RenderTarget[_samples - 1];
            for (var i = 0; i < _samples; i++)
                _mipDown[i] = new RenderTarget().Allocate(string.Format("EyeAdapt_{0}_down_{1}", name, i));
            for (var i = 0; i < _samples - 1; i++)
                _mipUp[i] = new RenderTarget().Allocate(string.Format("EyeAdapt_{0}_up_{1}", name, i));
            _sampler = new ProfilingSampler(name);

            _validateMaterial();
        }

        RenderTarget _rtTMP;
        RenderTarget lrColorB;
        RenderTarget m_TemporaryColorTexture;
        RenderTarget lrDepthBuffer;
        RenderTarget tmpBuffer;

        public ValueMode _mode;
        public bool _EyeAdaptOnly = false;

        float _time;
        float _intensity;
        ProfilingSampler _sampler;
        Texture2D _valueTex;
        Texture2D _colorTex;
        RenderTarget[] _mipDown;
        RenderTarget[] _mipUp;
        float _scatterLerp;
        ScreenSpaceSunShaftsVol settings;
        /// <summary>
        /// Fetches the volume component from the stack on first use and caches it; the pass is
        /// skipped while the volume is inactive, and _time only advances on frames where the pass
        /// runs.
        /// </summary>
        public override bool Validate(Material mat)
        {
            if (settings == null)
            {
                settings = Stack.GetComponent<ScreenSpaceSunShaftsVol>();
            }
            if (!settings.IsActive()) return false;
            _time += Time.deltaTime;
            return true;
        }

        /// <summary>
        /// Outside play mode, editing the pass in the inspector reallocates the same targets as
        /// Init, so a changed _samples takes effect at once; the keywords are synced in both modes.
        /// </summary>
        void OnValidate()
        {
            if (!Application.isPlaying)
            {
                _rtTMP = new RenderTarget().Allocate("_rtTMP");
                lrColorB = new RenderTarget().Allocate("lrColorB");
                m_TemporaryColorTexture = new RenderTarget().Allocate("m_TemporaryColorTexture");
                lrDepthBuffer = new RenderTarget().Allocate("lrDepthBuffer");
                tmpBuffer = new RenderTarget().Allocate("tmpBuffer");

                _mipDown = new RenderTarget[_samples];
                _mipUp = new RenderTarget[_samples - 1];
                for (var i = 0; i < _samples; i++)
                    _mipDown[i] = new RenderTarget().Allocate(string.Format("EyeAdapt_{0}_down_{1}", name, i));
                for (var i = 0; i < _samples - 1; i++)
                    _mipUp[i] = new RenderTarget().Allocate(string.Format("EyeAdapt_{0}_up_{1}", name, i));
            }
            _validateMaterial();
        }

        static readonly int s_ValueTex = Shader.PropertyToID("_ValueTex");
        static readonly int s_ColorTex = Shader.PropertyToID("_ColorTex");
        static readonly int s_Intensity = Shader.PropertyToID("_Intensity");
        static readonly int s_EyeAdaptTex = Shader.PropertyToID("_EyeAdaptTex");
        static readonly int s_DownTex = Shader.PropertyToID("_DownTex");
        static readonly int s_Blend = Shader.PropertyToID("_Blend");

        /// <summary>
        /// Disables all three keywords first so that only one value keyword stays on. Luma or
        /// Brightness enables its keyword, and any other enum value throws. _EyeAdapt_ONLY is added
        /// on top when the flag is set.
        /// </summary>
        void _validateMaterial()
        {
            if (_material != null)
            {
                _material.DisableKeyword("_BRIGHTNESS");
                _material.DisableKeyword("_LUMA");
                _material.DisableKeyword("_EyeAdapt_ONLY");

                _material.EnableKeyword(
                    _mode == ValueMode.Luma ? "_LUMA" :
                    _mode == ValueMode.Brightness ? "_BRIGHTNESS" :
                    throw new ArgumentOutOfRangeException()
                );

                if (_EyeAdaptOnly) _material.EnableKeyword("_EyeAdapt_ONLY");
            }
        }
        //0 - setup Blit material and call Shafts function
        Material materialSSSS;
        // The materials made from the shaders when there is no material asset, kept for later frames.
        Material madeSSSS;
        Material madeFBM;
        /// <summary>
        /// Reads from source and writes the composite to destination; the settings lookup here
        /// covers calls made before Validate has cached it.
        /// </summary>
        public void RenderShafts(ScriptableRenderContext context, UnityEngine.Rendering.Universal.RenderingData renderingData, CommandBuffer cmd, RenderTextureDescriptor opaqueDesc, Material blitMaterial, RTHandle source, RTHandle destination, bool isRG)
        {
            if (settings == null)

                settings = Stack.GetComponent<ScreenSpaceSunShaftsVol>();


            // With noise enabled, the blitMaterial passed in is replaced, so every later pass in
            // this method runs on the noise material.
            if (settings.useNoise.value)
            {
                blitMaterial = settings.SunShaftsNoiseMaterial.value;
                // Only a material of exactly this shader is accepted. Anything else is replaced by
                // the Resources asset, and if that asset is missing, by a material built once from
                // the shader.
                if (blitMaterial == null || blitMaterial.shader.name != "Unlit/SunShaftsSRP_FORWARD_URP_RG_FBM")
                {
                    blitMaterial = Resources.Load<Material>("SunShaftsSRP_FORWARD_URP_RG_FBM");
                }
                if (blitMaterial == null)
                {
                    if (madeFBM == null) madeFBM = new Material(Resources.Load<Shader>("SunShaftsSRP_FORWARD_URP_RG_FBM"));
                    blitMaterial = madeFBM;
                }
                blitMaterial.SetTexture("_MainTexFBM", settings.MainTexFBM.value);
                blitMaterial.SetTexture("_Tex2", settings.NoiseTex2.value);
                blitMaterial.SetFloat("_Distort", settings.Distort.value);
                blitMaterial.SetColor("_HighLight", settings.HighLight.value);
                blitMaterial.SetColor("_noiseColor", settings.NoiseColor.value);
                blitMaterial.SetFloat("_Pow", settings.noisePower.value);
                blitMaterial.SetVector("brightnessContrast", settings.brightnessContrast.value);
                blitMaterial.SetVector("cloudSpeed", settings.noiseCloudSpeed.value);
            }

            // _Blend takes the volume's intensity and is set on whichever material ends up in use.
            blitMaterial.SetFloat("_Blend", settings.m_Intencity.value * 1f);
            // Clearing depth bits makes every temporary built from opaqueDesc colour-only.
            opaqueDesc.depthBufferBits = 0;

            var mat = blitMaterial;

            // The camera being rendered; the render graph path, as for its matrices below, takes the
            // main camera.
            var cam = isRG ? Camera.main : renderingData.cameraData.camera;
            // The depth-texture path needs the camera to produce a depth texture, so the flag is
            // added to the camera's mode rather than replacing it.
            if (settings.useDepthTexture.value) cam.depthTextureMode |= DepthTextureMode.Depth;

            Vector3 sunViewportPos = Vector3.one * 0.5f;

            // A zero sun vector means the sun sits at the viewport centre with z 0, and z 0 still
            // counts as in front of the camera in the sun-colour test below.
            if (settings.sunTransform.value != Vector3.zero)
            {
                sunViewportPos = cam.WorldToViewportPoint(settings.sunTransform.value);
            }
            else
            {
                sunViewportPos = new Vector3(0.5f, 0.5f, 0);
            }

            // The shaft buffers run at reduced resolution; a 1920 by 1080 target with a divider of
            // 2 gives 960 by 540.
            int lrWidth = (int)(opaqueDesc.width / settings.resolutionDivider.value);
            int lrHeight = (int)(opaqueDesc.height / settings.resolutionDivider.value);

            var hdr = cam.allowHDR;
            FilterMode fm = FilterMode.Bilinear;

            // filterMode 1 selects point and 2 selects trilinear; any other value keeps bilinear.
            if (settings.filterMode.value == 1)
                fm = FilterMode.Point;
            if (settings.filterMode.value == 2)
                fm = FilterMode.Trilinear;

            m_TemporaryColorTexture.Get(cmd, in opaqueDesc, filterMode: fm);
            lrDepthBuffer.Get(cmd, in opaqueDesc, filterMode: fm);

            mat.SetVector("_BlurRadius4", new Vector4(1f, 1f, 0f, 0f) * settings.sunShaftBlurRadius.value);
            mat.SetVector("_SunThreshold", settings.sunThreshold.value);

            // Copies the camera colour into a full-size temporary before any pass changes the
            // targets.
            JustBlitA(cmd: cmd, source.rt, m_TemporaryColorTexture);


            // Packs the negated sun vector into xyz and the maximum radius into w; a sun at (10,
            // 20, 0) with radius 0.5 becomes (-10, -20, 0, 0.5).
            mat.SetVector("_SunPosition", new Vector4(-settings.sunTransform.value.x * 1f+ 0f, -settings.sunTransform.value.y *1f, -settings.sunTransform.value.z *1f, settings.maxRadius.value));

            // Without depth, tmpBuffer is made the active target and cleared with the camera's
            // skybox, and pass 3 builds the shaft source from source. With depth, pass 2 builds it
            // instead.
            if (!settings.useDepthTexture.value)
            {
                   var format = cam.allowHDR ? RenderTextureFormat.DefaultHDR : RenderTextureFormat.Default;
                   var tmBufferDesc = new RenderTextureDescriptor(lrWidth, lrHeight, format);

                   tmpBuffer.Get(cmd, in tmBufferDesc, filterMode: fm);
                   
                    RenderTexture.active = tmpBuffer.Handle.rt;

                    GL.ClearWithSkybox(false, cam);

                    cmd.SetGlobalTexture("_Skybox", source);                    
                    cmd.SetGlobalTexture("_MainTexA", source);
                    Blit(cmd, source, lrDepthBuffer, mat, 3, false);

            }
            else
            {
                cmd.SetGlobalTexture("_MainTexA", source);
                Blit(cmd, source, lrDepthBuffer, mat, 2, false);
            }

            // The clamp writes back into the volume parameter, so the setting itself stays within
            // 1 to 4.
            settings.radialBlurIterations.value = Mathf.Clamp(settings.radialBlurIterations.value, 1, 4);
            // The radius is normalised by 768; a blur radius of 2 gives about 0.0026 for the first
            // pass.
            float blurRadius = settings.sunShaftBlurRadius.value * (1.0f / 768.0f);
            mat.SetVector("_BlurRadius4", new Vector4(blurRadius, blurRadius, 0.0f, 0.0f));

            int rtW = lrWidth;
            int rtH = lrHeight;
            var iterations = 1;
            // The shader reads a two-entry view-projection array, but with one iteration only the
            // first entry is filled and the second stays the zero matrix.
            var v = new Matrix4x4[2];
            for (var i = 0; i < iterations; i++)
            {
                // Under the render graph, the matrices come from the main camera; otherwise they
                // come from eye 0 of the camera data.
                if (isRG)
                {
                    var pjMat = Camera.main.projectionMatrix;
                    var toCameraMat = Camera.main.worldToCameraMatrix;

                    v[i] = pjMat * toCameraMat;
                }
                else
                {
                    var view = renderingData.cameraData.GetViewMatrix(i);
                    var projection = renderingData.cameraData.GetProjectionMatrix(i);

                    v[i] = projection * view;
                }
            }
            mat.SetMatrixArray("_CameraVP", v);


            mat.SetVector("_SunPosition", new Vector4(-settings.sunTransform.value.x * 1f + 0f, -settings.sunTransform.value.y * 1f, -settings.sunTransform.value.z * 1f, settings.maxRadius.value));

            // Each iteration blurs lrDepthBuffer into the low-resolution lrColorB with pass 1,
            // then blurs back into lrDepthBuffer. After each blit the radius grows, so the shafts
            // lengthen with every pass.
            for (int it2 = 0; it2 < settings.radialBlurIterations.value; it2++)
            {
                var rtBlurDesc = new RenderTextureDescriptor(lrWidth, lrHeight);
                lrColorB.Get(cmd, in rtBlurDesc, filterMode: fm);

                cmd.SetGlobalTexture("_MainTexA", lrDepthBuffer.Id);
                JustBlitC(cmd, lrDepthBuffer, lrColorB, mat, 1);

                // With radius 2, iteration 0 uses 12/768 and then 24/768, and iteration 1 uses
                // 36/768 and then 48/768; the step is 6 times the radius over 768 per blit.
                blurRadius = settings.sunShaftBlurRadius.value * ((it2 * 2.0f + 1.0f) * 6.0f) / 768.0f;
                mat.SetVector("_BlurRadius4", new Vector4(blurRadius, blurRadius, 0.0f, 0.0f));

                // lrDepthBuffer is requested again at full size before it is written back, while
                // lrColorB stays at the reduced size.
                lrDepthBuffer.Get(cmd, in opaqueDesc, filterMode: fm);

                cmd.SetGlobalTexture("_MainTexA", lrColorB.Id);
                JustBlitC(cmd, lrColorB, lrDepthBuffer, mat, 1);

                blurRadius = settings.sunShaftBlurRadius.value * ((it2 * 2.0f + 2.0f) * 6.0f) / 768.0f;
                mat.SetVector("_BlurRadius4", new Vector4(blurRadius, blurRadius, 0.0f, 0.0f));
            }


            // put together:
            if (sunViewportPos.z >= 0.0f)
            {
                // Viewport z is the distance in front of the camera. A sun at or ahead of it gets
                // its colour scaled by the shaft intensity, and a sun behind it gets a zero colour
                // from the branch below.
                Vector4 sunColor = new Vector4(settings.sunColor.value.r, settings.sunColor.value.g, settings.sunColor.value.b, settings.sunColor.value.a) * settings.sunShaftIntensity.value;
                mat.SetVector("_SunColor", sunColor);
            }
            else
            {
                mat.SetVector("_SunColor", Vector4.zero);
            }


            // The blurred shafts are bound as _ColorBuffer so the composite pass can read them
            // next to source.
            cmd.SetGlobalTexture("_ColorBuffer", lrDepthBuffer.Id);

            // blendChoice 0 composites with pass 0; any other value uses pass 4.
            if (settings.blendChoice.value == 0)
            {
                cmd.SetGlobalTexture("_MainTexA", source);
                Blit(cmd, source, destination, blitMaterial, 0, false);
            }

            else
            {
                cmd.SetGlobalTexture("_MainTexA", source);
                Blit(cmd, source, destination, blitMaterial, 4, false);
            }

        }

        /// <summary>
        /// Builds the working descriptor, from descA under the render graph and from the camera
        /// target otherwise, then renders the shafts inside the profiling sampler.
        /// </summary>
        public override void Invoke(CommandBuffer cmd, RTHandle source, RTHandle dest, ScriptableRenderContext context, ref UnityEngine.Rendering.Universal.RenderingData renderingData, RenderTextureDescriptor descA, bool isRG)
        {
            _sampler.Begin(cmd);
            RenderTextureDescriptor opaqueDesc;

            if (isRG)
            {
                opaqueDesc = descA;
            }
            else
            {
                opaqueDesc = renderingData.cameraData.cameraTargetDescriptor;
            }
            // Every temporary made from this descriptor is 8-bit ARGB with no depth or stencil,
            // whatever the camera target format is.
            opaqueDesc.colorFormat = RenderTextureFormat.ARGB32;
            opaqueDesc.depthStencilFormat = UnityEngine.Experimental.Rendering.GraphicsFormat.None;

            // The volume's material is read each frame, so a change in the volume takes effect at
            // once; the made material is created once and reused when the lookups fail.
            materialSSSS = settings.sunShaftsMaterial.value;


            // The lookup falls back from the volume material to the Resources material, and then
            // to a material made once from the shader of the same name.
            if (materialSSSS == null)
            {
                materialSSSS = Resources.Load<Material>("SunShaftsSRP_FORWARD_URP_RG");

            }

            if (materialSSSS == null)
            {
                if (madeSSSS == null) madeSSSS = new Material(Resources.Load<Shader>("SunShaftsSRP_FORWARD_URP_RG"));
                materialSSSS = madeSSSS;
            }

            if ( settings.m_Intencity.value > 0.65f)
            {
                RenderShafts(context, renderingData, cmd, opaqueDesc, materialSSSS, source, dest, isRG:isRG);
            }
            else
            {
                RenderShafts(context, renderingData, cmd, opaqueDesc, materialSSSS, source, dest, isRG: isRG);
            }

            _sampler.End(cmd);
        }
        
        /// <summary>
        /// Releases the downsample and upsample targets that Init allocated, walking both arrays in
        /// full.
        /// </summary>
        public override void Cleanup(CommandBuffer cmd)
        {
            foreach (var rt in _mipDown)
                rt.Release(cmd);
            foreach (var rt in _mipUp)
                rt.Release(cmd);
        }
    }
}
