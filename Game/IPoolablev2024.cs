/// <summary>
/// Declares a single callback, OnObjectReuse, for implementers to run.
/// </summary>
public interface IPoolablev2024
{
    void OnObjectReuse();
}
