using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace Nordarex.GLAMOR.VolFx
{
	/// <summary>
	/// Volume settings PencilVolFxPass reads each frame. An intensity of 0 (the default) counts as
	/// inactive, so the pass is skipped until the intensity is raised.
	/// </summary>
	[Serializable, VolumeComponentMenu("VolFx/Pencil")]
	public sealed class PencilVolFxVol : VolumeComponent, IPostProcessComponent
	{
		public bool IsActive() => active && m_Intencity.value > 0.0f;
		public bool IsTileCompatible() => false;

		public ClampedFloatParameter m_Intencity = new ClampedFloatParameter(0.0f, 0.0f, 1f);
		public FloatParameter gradThreshold = new FloatParameter(0.0f);
		public FloatParameter colorThreshold = new FloatParameter(0.0f);
		public FloatParameter sensivity = new FloatParameter(1.0f);
		public FloatParameter blendThreshold = new FloatParameter(0.0f);
		public FloatParameter blendScreenThreshold = new FloatParameter(0.0f);
	}
}
