/*
 * Spawns a bomb held at this object and, after holdTime, throws it with an impulse toward the
 * object tagged targetTag. After explosionDelay it raises onExplode and destroys the bomb. Each
 * StartThrowing call runs its own coroutine, so several bombs can be held or in flight at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BombThrow : MonoBehaviour
{
    public GameObject bombPrefab;
    public float holdTime = 2f;
    public float explosionDelay = 3f;
    public string targetTag = "Target"; // タグを指定可能なプロパティ
    public UnityEvent onExplode;

    private GameObject currentBomb;
    private Queue<GameObject> thrownBombs = new Queue<GameObject>(); // 爆発待ちの爆弾 (投げた順)
    private Transform target;

    private void Start()
    {
        SearchTarget();
    }

    private void SearchTarget()
    {
        // 指定タグのオブジェクトを探す
        GameObject targetObject = GameObject.FindWithTag(targetTag);
        if (targetObject != null)
        {
            target = targetObject.transform;
        }
    }

    public void StartThrowing()
    {
        StartCoroutine(HoldAndThrowBomb());
    }

    private IEnumerator HoldAndThrowBomb()
    {
        // 投げる直前にターゲットを探す
        currentBomb = Instantiate(bombPrefab, transform.position, Quaternion.identity);
        GameObject bomb = currentBomb; // a StartThrowing during the hold sets currentBomb to its own bomb
        currentBomb.transform.parent = transform;

        yield return new WaitForSeconds(holdTime);

        // Looks the target up again so the throw aims at whatever holds the tag now; if nothing is
        // found, the earlier target is kept.
        SearchTarget(); // 再度ターゲットを探す
        currentBomb = bomb;
        ThrowBomb();
    }

    private void ThrowBomb()
    {
        currentBomb.transform.parent = null;

        if (target != null)
        {
            Rigidbody rb = currentBomb.GetComponent<Rigidbody>();
            Vector3 direction = (target.position - currentBomb.transform.position).normalized;
            // The impulse is a fixed 10, so the launch speed depends on the mass of the prefab's
            // Rigidbody.
            rb.AddForce(direction * 10f, ForceMode.Impulse);
        }

        // Each call queues its bomb and each Explode destroys the oldest, so overlapping throws
        // keep track of every bomb.
        thrownBombs.Enqueue(currentBomb);
        // Every delay is the same, so bombs explode in the order they were thrown, matching the
        // queue: throws at 2 s and 2.5 s with a 3 s delay explode at 5 s and 5.5 s.
        Invoke("Explode", explosionDelay);
    }

    private void Explode()
    {
        onExplode?.Invoke();
        Destroy(thrownBombs.Dequeue());
    }
}
