/// <summary>
/// An interface associated with a custom hierarchy icons to make that setup easier
/// </summary>
public interface IFHierarchyIcon
{
    /// <summary>
    /// Editor-side path of the icon shown for implementers.
    /// </summary>
    string EditorIconPath { get; }
}
