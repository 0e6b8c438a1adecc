/*
 * Keeps per-tag queues of inactive prefab instances and hands them out on request. Awake publishes
 * the singleton and Start fills the queues, so requests must come after Start. A handed-out object
 * is activated, placed, and given a coroutine that disables it after its pool's delay; that
 * disable makes its PoolObjectv2024 call ReturnObjectToPool, which queues it again. An empty queue
 * gets a fresh instance, which joins the queue once disabled, so pools grow under load.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManagerv2024 : MonoBehaviour
{
    public static PoolManagerv2024 Instance; // シングルトンインスタンス

    [System.Serializable]
    public class Pool
    {
        public string tag; // プールのタグ
        public GameObject prefab; // プレハブ
        public int size; // プールのサイズ
        public float returnToPoolDelay; // プールに戻す時間
    }

    public List<Pool> pools; // 複数のプールを設定するリスト

    /// <summary>
    /// Idle objects per tag, each set inactive when it was enqueued.
    /// </summary>
    private Dictionary<string, Queue<GameObject>> poolDictionary;
    /// <summary>
    /// Seconds that an object of each tag stays out before the delayed return disables it.
    /// </summary>
    private Dictionary<string, float> returnDelays;

    void Awake()
    {
        Instance = this; // シングルトンインスタンスを設定
    }

    void Start()
    {
        poolDictionary = new Dictionary<string, Queue<GameObject>>();
        returnDelays = new Dictionary<string, float>();

        // 各プールのタグとオブジェクトプールを初期化
        foreach (Pool pool in pools)
        {
            Queue<GameObject> objectPool = new Queue<GameObject>();

            for (int i = 0; i < pool.size; i++)
            {
                GameObject obj = Instantiate(pool.prefab);
                obj.SetActive(false);

                // The component is added after SetActive(false), so its OnDisable does not fire
                // during setup.
                PoolObjectv2024 poolObject = obj.AddComponent<PoolObjectv2024>();
                poolObject.Initialize(pool.tag);

                objectPool.Enqueue(obj);
            }

            // Dictionary.Add throws on a repeated key, so every Pool entry needs a distinct tag.
            poolDictionary.Add(pool.tag, objectPool);
            returnDelays.Add(pool.tag, pool.returnToPoolDelay);
        }
    }

    public GameObject GetObjectFromPool(string tag, Vector3 position, Quaternion rotation)
    {
        if (string.IsNullOrEmpty(tag))
        {
            Debug.LogWarning("Tag is null or empty.");
            return null;
        }

        if (!poolDictionary.ContainsKey(tag))
        {
            Debug.LogWarning("Pool with tag " + tag + " doesn't exist.");
            return null;
        }

        // For example, with size 3 and all three objects out, the fourth request falls through to
        // instantiating a new one.
        if (poolDictionary[tag].Count > 0)
        {
            GameObject objectToSpawn = poolDictionary[tag].Dequeue();
            objectToSpawn.SetActive(true);
            objectToSpawn.transform.position = position;
            objectToSpawn.transform.rotation = rotation;

            IPoolablev2024 poolable = objectToSpawn.GetComponent<IPoolablev2024>();
            if (poolable != null)
            {
                poolable.OnObjectReuse();
            }

            // プールに戻す時間に基づいてコルーチンを開始
            // It runs on the pooled object, so disabling the object early stops it with it.
            objectToSpawn.GetComponent<PoolObjectv2024>().StartCoroutine(ReturnToPoolAfterDelay(objectToSpawn, tag));



            return objectToSpawn;
        }
        else
        {
            // プールが空ならば新しいオブジェクトをインスタンス化
            Pool poolInfo = pools.Find(p => p.tag == tag);
            // Find returns the first Pool with this tag. The new instance is not counted in size
            // and enters the queue only on its first disable.
            if (poolInfo != null)
            {
                GameObject newObject = Instantiate(poolInfo.prefab);
                newObject.SetActive(true);
                newObject.transform.position = position;
                newObject.transform.rotation = rotation;

                PoolObjectv2024 poolObject = newObject.AddComponent<PoolObjectv2024>();
                poolObject.Initialize(poolInfo.tag);

                IPoolablev2024 poolable = newObject.GetComponent<IPoolablev2024>();
                if (poolable != null)
                {
                    poolable.OnObjectReuse();
                }

                // プールに戻す時間に基づいてコルーチンを開始
                poolObject.StartCoroutine(ReturnToPoolAfterDelay(newObject, tag));

                return newObject;
            }
            else
            {
                Debug.LogWarning("No prefab found for pool with tag " + tag);
                return null;
            }
        }
    }

    private System.Collections.IEnumerator ReturnToPoolAfterDelay(GameObject obj, string tag)
    {
        // Both dictionaries are filled together in Start, so a tag that passed GetObjectFromPool's
        // checks has a delay here.
        if (returnDelays.ContainsKey(tag))
        {
            float delay = returnDelays[tag];
            yield return new WaitForSeconds(delay);
            // This disable runs PoolObjectv2024.OnDisable, which sends the object back to its
            // queue.
            obj.SetActive(false);
        }
    }

    public void ReturnObjectToPool(GameObject obj, string tag)
    {
        if (obj == null || string.IsNullOrEmpty(tag))
        {
            Debug.LogWarning("Object or tag is null.");
            return;
        }

        if (!poolDictionary.ContainsKey(tag))
        {
            Debug.LogWarning("Pool with tag " + tag + " doesn't exist.");
            return;
        }

        // The queue does not check for duplicates. The isInPool flag set just before the call from
        // PoolObjectv2024 keeps that path from enqueuing an object twice, but direct callers must
        // not return the same object again.
        obj.SetActive(false);
        poolDictionary[tag].Enqueue(obj);
    }
}
