/*
 * Declares the sun shaft and noise cloud settings as volume parameters, which Unity's volume
 * system blends across the volumes that affect the camera; the class holds values and does no
 * drawing itself.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace Nordarex.GLAMOR.VolFx
{
	/// <summary>
	/// Volume settings ScreenSpaceSunShaftsPass reads each frame; connectSuntoSunShaftsVOL_FX writes the
	/// sun position and cloud speed. An intensity of 0 (the default) counts as inactive.
	/// </summary>
	[Serializable, VolumeComponentMenu("VolFx/Screen Space Sun Shafts")]
	public sealed class ScreenSpaceSunShaftsVol : VolumeComponent, IPostProcessComponent
	{
		/// <summary>
		/// Both the component's own active flag and an intensity above zero are needed, so a volume
		/// that leaves m_Intencity at its default never turns the effect on.
		/// </summary>
		public bool IsActive() => active && m_Intencity.value > 0.0f;
		public bool IsTileCompatible() => false;

		/// <summary>
		/// The clamp keeps intensity between 0 and 1, so any value above 0 counts for IsActive.
		/// </summary>
		public ClampedFloatParameter m_Intencity = new ClampedFloatParameter(0.0f, 0.0f, 1f);

		// Shafts: sun position (zero = screen centre), threshold, colour and blur.
		public Vector3Parameter sunTransform = new Vector3Parameter(Vector3.zero);
		public ColorParameter sunThreshold = new ColorParameter(new Color(0.8f, 0.8f, 0.8f, 1f));
		public ColorParameter sunColor = new ColorParameter(Color.white);
		public FloatParameter sunShaftIntensity = new FloatParameter(1.0f);
		public FloatParameter sunShaftBlurRadius = new FloatParameter(2.5f);
		public FloatParameter maxRadius = new FloatParameter(1.0f);
		public IntParameter radialBlurIterations = new IntParameter(2);
		public FloatParameter resolutionDivider = new FloatParameter(2.0f);
		public IntParameter filterMode = new IntParameter(0);      // 0 bilinear, 1 point, 2 trilinear
		public IntParameter blendChoice = new IntParameter(0);     // 0 composite pass 0, else pass 4
		public BoolParameter useDepthTexture = new BoolParameter(false);
		/// <summary>
		/// A VolumeParameter&lt;Material&gt; built with no argument holds null until a volume
		/// overrides it.
		/// </summary>
		public VolumeParameter<Material> sunShaftsMaterial = new VolumeParameter<Material>();

		// Noise clouds.
		public BoolParameter useNoise = new BoolParameter(false);
		public VolumeParameter<Material> SunShaftsNoiseMaterial = new VolumeParameter<Material>();
		/// <summary>
		/// Both noise textures start as null and stay so unless a volume sets them.
		/// </summary>
		public TextureParameter MainTexFBM = new TextureParameter(null);
		public TextureParameter NoiseTex2 = new TextureParameter(null);
		public FloatParameter Distort = new FloatParameter(0.0f);
		public FloatParameter noisePower = new FloatParameter(1.0f);
		public ColorParameter HighLight = new ColorParameter(Color.white);
		public ColorParameter NoiseColor = new ColorParameter(Color.white);
		public Vector4Parameter brightnessContrast = new Vector4Parameter(new Vector4(1f, 1f, 1f, 1f));
		/// <summary>
		/// The default is all ones.
		/// </summary>
		public Vector4Parameter noiseCloudSpeed = new Vector4Parameter(new Vector4(1f, 1f, 1f, 1f));
	}
}
