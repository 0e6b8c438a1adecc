/*
 * Each frame, in the editor and in play mode, writes the sun's position into the volume's sun
 * shafts settings and, when enabled, also overrides the cloud noise speed.
 */
using System;using System .Collections .Generic ;using UnityEngine ;using UnityEngine .Rendering ;using UnityEngine .Serialization ;namespace Nordarex .GLAMOR .VolFx {
	[ExecuteInEditMode]
	public class connectSuntoSunShaftsVOL_FX:MonoBehaviour
	{
		
		public Transform sun;
		ScreenSpaceSunShaftsVol postProfile;
		public Volume _postProcessVolume;
		public Vector4 cloudNoiseVelocity = new Vector4(1,1,1,1);
		public bool controlNoiseVelocity;
		void Start()
		{
        }

		void Update()
		{
			if ( sun != null && _postProcessVolume!=null)
			{
				if(Application.isPlaying)
                {
					// In play mode the profile property is used, so changes go to the volume's
					// runtime instance rather than the shared asset.
					_postProcessVolume.profile.TryGet(out postProfile);
					if (postProfile != null)
					{
						postProfile.sunTransform.value = sun.transform.position;
                        if (controlNoiseVelocity)
                        {
							postProfile.noiseCloudSpeed.value = cloudNoiseVelocity;
                        }
					}
				}
                else
                {
					// Outside play mode the shared profile is edited directly, so the editor view
					// follows the sun.
					_postProcessVolume.sharedProfile.TryGet(out postProfile);
					if (postProfile != null)
					{
						postProfile.sunTransform.value = sun.transform.position;
						if (controlNoiseVelocity)
						{
							postProfile.noiseCloudSpeed.value = cloudNoiseVelocity;
						}
					}
				}
			}
		}
	}
}
