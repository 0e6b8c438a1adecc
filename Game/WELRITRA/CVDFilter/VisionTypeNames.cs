namespace WELRITRA.CVDFilter
{
	/// <summary>
	/// The kinds of colour vision a VisionTypeInfo describes; no value is named by the code yet.
	/// </summary>
	public enum VisionTypeNames
	{
	}
}
