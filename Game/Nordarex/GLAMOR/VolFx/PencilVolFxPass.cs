/*
 * Applies the pencil effect as a volume-driven pass. Validate fetches and caches the pencil volume
 * component and skips the pass while it is inactive. Invoke loads the material on first use,
 * copies the volume's thresholds, sensitivity and blend into it, and blits source to dest. Cleanup
 * releases the render targets made in Init.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using RenderingUtils = UnityEngine.Rendering.Universal.RenderingUtils;

namespace Nordarex.GLAMOR.VolFx
{
	[ShaderName("Hidden/VolFx/EyeAdaptGLAMOR")]
	public class PencilVolFxPass : VolFxProc.Pass
	{
		RenderTarget _rtTMP;
		float _time;
		float _intensity;
		ProfilingSampler _sampler;

		public void ResetHistory()
		{
		}

		
		PencilVolFxVol settings;

		Material _materialA;
		RenderTarget bloomRT;
		RenderTarget bloomRT2;
		RenderTarget ghostRT;

		public override void Init()
		{ 

			ghostRT = new RenderTarget().Allocate("ghostRT");
			bloomRT = new RenderTarget().Allocate("bloomRT");
			bloomRT2 = new RenderTarget().Allocate("bloomRT2");
			
			_rtTMP = new RenderTarget().Allocate("_rtTMP"); //colorbuffer for this pass
			
			// Named after the pass so that Invoke's commands are grouped under it in the profiler.
			_sampler = new ProfilingSampler(name);

            
		}


        public override bool Validate(Material mat)
        {
			// The component is fetched once and cached, and later calls reuse it.
			if (settings == null)
            {
				settings = Stack.GetComponent<PencilVolFxVol>();
			}
			if (!settings.IsActive())
			{
				return false;
			}

			return true;
		}
		void OnValidate()
		{
			if (!Application.isPlaying)
			{
				ghostRT = new RenderTarget().Allocate("ghostRT");
				_rtTMP = new RenderTarget().Allocate("_rtTMP"); //colorbuffer for this pass
				
				_validateMaterial();
			}
		}

		void _validateMaterial()
        {
		}

        public override void Invoke(CommandBuffer cmd, RTHandle source, RTHandle dest, ScriptableRenderContext context, ref RenderingData renderingData,
			RenderTextureDescriptor descA, bool isRG)
        {
			
			_sampler.Begin(cmd);

			if (settings == null)
			{
				settings = Stack.GetComponent<PencilVolFxVol>();
			}
			RenderTextureDescriptor des;

			if (isRG) des = descA;
			else des = renderingData.cameraData.cameraTargetDescriptor;
			des.colorFormat = RenderTextureFormat.ARGBHalf;
			des.depthStencilFormat = UnityEngine.Experimental.Rendering.GraphicsFormat.None;

			// Prefers a material asset named PencilVolFx under Resources; if none loads, it builds
			// one from the shader of the same name, and the result is kept for later frames.
			if (_materialA == null)
			{
				_materialA = Resources.Load<Material>("PencilVolFx");
            }
			if (_materialA == null)
			{
				_materialA = new Material(Resources.Load<Shader>("PencilVolFx"));
            }
            
            _materialA.SetFloat("_GradThreshold", settings.gradThreshold.value);
			_materialA.SetFloat("_ColorThreshold", settings.colorThreshold.value);
			_materialA.SetFloat("_Sensivity", settings.sensivity.value);
			_materialA.SetFloat("_blendThreshold", settings.blendThreshold.value);
			_materialA.SetFloat("_blendScreenThreshold", settings.blendScreenThreshold.value);

			_materialA.SetFloat("_Blend", settings.m_Intencity.value);

			// Binds the source globally as _MainTexA before the blit, so the shader pass can
			// sample it by that name.
			cmd.SetGlobalTexture("_MainTexA", source);

			Utils.Blit(cmd, source, dest, _materialA, 12);


			_sampler.End(cmd);
		}

		/// <summary>
		/// Releases the four targets allocated in Init.
		/// </summary>
		public override void Cleanup(CommandBuffer cmd)
		{
			ghostRT.Release(cmd);
			_rtTMP.Release(cmd);
			bloomRT.Release(cmd);
			bloomRT2.Release(cmd);
		}


    }
}
