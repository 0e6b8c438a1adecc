/*
 * Holds the volume settings for the grayscale effect; the weight is clamped to 0–1 and defaults to
 * 0, so the effect stays inactive until the weight is raised.
 */
using System;using UnityEngine ;using UnityEngine .Rendering ;namespace Nordarex .GLAMOR .VolFx {
	[Serializable, VolumeComponentMenu("VolFx/Grayscale Sample")]
	public sealed class GrayscaleVol : VolumeComponent, IPostProcessComponent {
		public bool IsActive() => active && m_Weight.value > 0.0f;
		public bool IsTileCompatible() => false;
		public ClampedFloatParameter m_Weight = new ClampedFloatParameter(0.0f, 0.0f, 1f);
	}
}
