/*
 * Drives the grayscale shader from the volume stack: the pass is skipped while the grayscale
 * volume is inactive, otherwise its weight goes to the material's _Weight.
 */
using System;using UnityEngine ;using UnityEngine .Rendering ;using System .Collections ;namespace Nordarex .GLAMOR .VolFx {
	[ShaderName("Hidden/VolFx/Grayscale")]
	public class GrayscalePass : VolFxProc.Pass {
		public override bool Validate(Material mat) {
			GrayscaleVol volume = Stack.GetComponent<GrayscaleVol>();
			if (!volume.IsActive()) {
				return false;
			}
			mat.SetFloat("_Weight", volume.m_Weight.value);
			return true;
		}
	}
}
