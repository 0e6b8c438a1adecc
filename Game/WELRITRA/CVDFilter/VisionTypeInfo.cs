using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace WELRITRA.CVDFilter
{
	/// <summary>
	/// Serializable so that entries can be set up in the inspector.
	/// </summary>
	[Serializable]
	public struct VisionTypeInfo
	{
		public VisionTypeNames typeName;
		public string description;
		/// <summary>
		/// Applied when this vision type is selected.
		/// </summary>
		public VolumeProfile profile; // The volume profile containing the post processing effects
		public Texture2D previewImage; // Preview texture showing the applied effects
	}
}
