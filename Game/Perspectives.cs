/// Defines the possible player view on top of the character itself
public enum Perspectives
{
    /// <summary>
    /// Stored as ints; reordering changes saved views.
    /// </summary>
    TopDown,
    FirstPerson
}
