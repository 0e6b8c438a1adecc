/*
 * Tags an instance with its pool name and sends it back to PoolManagerv2024 whenever it is
 * disabled. isInPool blocks a second return until OnObjectReuse clears the flag when the object is
 * handed out again.
 */
using UnityEngine;

public class PoolObjectv2024 : MonoBehaviour, IPoolablev2024
{
    private string poolTag;
    private bool isInPool;

    public void Initialize(string tag)
    {
        poolTag = tag;
    }

    public void OnObjectReuse()
    {
        ResetState();

        isInPool = false; // プールに戻される可能性を回避するためフラグをリセット
    }

    private void ResetState()
    {
    }

   public void ReturnToPool()
    {
        if (!isInPool)
        {
            isInPool = true;
            PoolManagerv2024.Instance.ReturnObjectToPool(gameObject, poolTag);
        }
    }

    private void OnDisable()
    {
        if (!isInPool)
        {
            ReturnToPool();
        }
    }
}
