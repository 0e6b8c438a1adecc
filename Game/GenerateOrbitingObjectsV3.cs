/*
 * Spawns a ring of prefab copies under a separate parent and grows them one at a time. Each frame
 * it then orbits them around this transform, flies the parent in a fixed direction after a delayed
 * throw, or steers the parent toward a tagged target. Building, shrinking and throwing run as
 * nested coroutines whose handles are stored so that a rebuild or a manual destroy can stop them
 * first. The array, the parent, the target and the direction are shared between those coroutines
 * and Update.
 */
using UnityEngine;
using System.Collections;

public class GenerateOrbitingObjectsV3 : MonoBehaviour
{
    public int numberOfObjects = 3;
    /// <summary>
    /// Used only for the spawn positions; once orbiting, the distance swings between minDistance
    /// and maxDistance.
    /// </summary>
    public float radius = 3.0f;
    public GameObject orbitPrefab;
    public float rotationSpeed = 50.0f;
    public float minDistance = 2.0f;
    public float maxDistance = 4.0f;
    public float orbitSpeed = 1.0f;
    public float distanceChangeSpeed = 1.0f;
    public string targetTag = "Enemy";
    /// <summary>
    /// Read when the objects finish growing; if it is set then, a throw starts after
    /// delayBeforeThrow seconds.
    /// </summary>
    public bool targetThrow;
    public bool targetTrack;
    public float flySpeed = 10.0f;
    public float delayBeforeThrow = 2.0f;
    public float scaleUpTime = 2.0f;
    public float scaleDownTime = 2.0f;

    private GameObject orbitParent;
    private GameObject[] orbitingObjects;
    /// <summary>
    /// Set only by ThrowAfterDelay and cleared only by GenerateOrbitingObjects; while it is set it
    /// overrides both tracking and orbiting in Update.
    /// </summary>
    private bool isFlyingTowardsTarget = false;
    private Vector3 flyDirection;
    private GameObject targetObject;
    /// <summary>
    /// ringCoroutine and scaleCoroutine hold whichever step is currently being awaited, so
    /// StopRunningCoroutines can reach it.
    /// </summary>
    private Coroutine throwCoroutine;
    private Coroutine generateCoroutine;
    private Coroutine ringCoroutine;
    private Coroutine scaleCoroutine;
    private Coroutine findTargetCoroutine;


    public void Start()
    {
        GenerateOrbitingObjects();
    }

    private void OnDisable()
    {
        // Deactivating stops the search coroutine, so the field is cleared for TrackTarget to
        // start another.
        findTargetCoroutine = null;
    }

    /// <summary>
    /// Stops any running build, destroy or throw, with the grow or shrink nested in it, so two
    /// sequences never run at once, then rebuilds from scratch.
    /// </summary>
    public void GenerateOrbitingObjects()
    {
        StopRunningCoroutines();
        isFlyingTowardsTarget = false;
        generateCoroutine = StartCoroutine(DestroyAndGenerateOrbitingObjects());
    }


    public void Update()
    {
        // Skips frames with no ring, which happens after a destroy leaves an empty array or when
        // numberOfObjects is 0; the first build fills the array inside Start, before its first
        // wait.
        if (orbitingObjects == null || orbitingObjects.Length == 0)
        {
            return;
        }

        if (isFlyingTowardsTarget)
        {
            FlyTowardsTarget();
        }
        else if (targetTrack)
        {
            TrackTarget();
        }
        else
        {
            RotateAroundCenter();
        }
    }

    private void RotateAroundCenter()
    {
        float time = Time.time;

        if (orbitParent != null)
        {
            // The parent is a separate root object, so it is moved onto this transform each frame
            // to follow it.
            orbitParent.transform.position = this.transform.position;

            for (int i = 0; i < orbitingObjects.Length; i++)
            {
                // Example: 3 objects with rotationSpeed 50 and orbitSpeed 1 put object 1 at 120
                // degrees plus 50 degrees per second.
                float angle = i * (360f / numberOfObjects) + time * rotationSpeed * orbitSpeed;
                float currentDistance = Mathf.Lerp(minDistance, maxDistance, Mathf.PingPong(time * distanceChangeSpeed, 1.0f));
                Vector3 position = Quaternion.Euler(0, angle, 0) * Vector3.forward * currentDistance;

                if (orbitingObjects[i] != null)
                {
                    orbitingObjects[i].transform.localPosition = position;
                    orbitingObjects[i].transform.LookAt(this.transform.position); // 中心に向かって回転
                }
            }
        }
    }

    private IEnumerator DestroyAndGenerateOrbitingObjects()
    {
        // After a destroy the array is empty rather than null, so a rebuild still passes through
        // DestroyOrbitingObjects and waits scaleDownTime before creating anything.
        if (orbitingObjects != null)
        {
            // Yielding the started coroutine waits for it to finish, and the assignment keeps its
            // handle for StopRunningCoroutines.
            yield return ringCoroutine = StartCoroutine(DestroyOrbitingObjects());
        }

        orbitParent = new GameObject("OrbitParent");
        orbitParent.transform.position = this.transform.position; // 親オブジェクトの位置を設定

        orbitingObjects = new GameObject[numberOfObjects];
        for (int i = 0; i < numberOfObjects; i++)
        {
            float angle = i * (360f / numberOfObjects);
            Vector3 position = Quaternion.Euler(0, angle, 0) * Vector3.forward * radius;

            GameObject obj = Instantiate(orbitPrefab, orbitParent.transform.position + position, Quaternion.identity, orbitParent.transform);

            obj.transform.localScale = Vector3.zero; // 初期スケールを0に設定

            orbitingObjects[i] = obj;
        }

        // オブジェクトをスケールアップ
        yield return ringCoroutine = StartCoroutine(ScaleObjectsUp());

        if (targetThrow)
        {
            throwCoroutine = StartCoroutine(ThrowAfterDelay());
        }
    }

    /// <summary>
    /// Each yield waits for one ScaleObject to end, so the objects grow one after another: 3
    /// objects with scaleUpTime 2 take 6 seconds.
    /// </summary>
    private IEnumerator ScaleObjectsUp()
    {
        foreach (GameObject obj in orbitingObjects)
        {
            if (obj != null)
            {
                yield return scaleCoroutine = StartCoroutine(ScaleObject(obj, Vector3.one, scaleUpTime));
            }
        }
    }

    private IEnumerator ThrowAfterDelay()
    {
        yield return new WaitForSeconds(delayBeforeThrow);

        // When no object has the tag, targetObject stays null, an error is logged, and this
        // coroutine ends without starting a flight.
        FindTargetObject();

        if (targetObject != null)
        {
            // Overwrites the direction set inside FindTargetObject with one from this transform,
            // level, as the flight keeps this transform's height.
            Vector3 targetPosition = targetObject.transform.position;
            targetPosition.y = transform.position.y;
            flyDirection = (targetPosition - transform.position).normalized;
            isFlyingTowardsTarget = true;
        }
    }

    /// <summary>
    /// Picks one object with targetTag and, if one is found, aims flyDirection from the parent
    /// toward it in the horizontal plane; this reads orbitParent, so the parent must exist.
    /// </summary>
    private void FindTargetObject()
    {
        targetObject = GameObject.FindGameObjectWithTag(targetTag);

        if (targetObject == null)
        {
            Debug.LogError("ターゲットオブジェクトがタグ " + targetTag + " で見つかりませんでした。");
        }
        else
        {
            // ターゲットの高さを親オブジェクトの高さに設定
            Vector3 targetPosition = targetObject.transform.position;
            targetPosition.y = orbitParent.transform.position.y;

            // 飛んでいく方向を計算
            flyDirection = (targetPosition - orbitParent.transform.position).normalized;
        }
    }

    /// <summary>
    /// The direction stays as it was set when the throw began, so the parent travels in a straight
    /// line, at flySpeed 10 that is 10 units per second, until GenerateOrbitingObjects clears the
    /// flag.
    /// </summary>
    private void FlyTowardsTarget()
    {
        if (orbitParent != null)
        {
            Vector3 currentPosition = orbitParent.transform.position;
            currentPosition += flyDirection * flySpeed * Time.deltaTime;
            currentPosition.y = transform.position.y; // 高さを保つ
            orbitParent.transform.position = currentPosition;

            // 上空を周回しながらターゲットに近づくように移動
            for (int i = 0; i < orbitingObjects.Length; i++)
            {
                if (orbitingObjects[i] != null)
                {
                    float angle = i * (360f / numberOfObjects) + Time.time * rotationSpeed * orbitSpeed;
                    float currentDistance = Mathf.Lerp(minDistance, maxDistance, Mathf.PingPong(Time.time * distanceChangeSpeed, 1.0f));
                    Vector3 position = Quaternion.Euler(0, angle, 0) * Vector3.forward * currentDistance;

                    orbitingObjects[i].transform.localPosition = position;
                    orbitingObjects[i].transform.LookAt(orbitParent.transform.position);
                }
            }
        }
    }

    /// <summary>
    /// Re-aims at the target every frame so the parent follows it; the objects are not repositioned
    /// here, so they keep their last offsets and move rigidly with the parent.
    /// </summary>
    private void TrackTarget()
    {
        if (targetObject == null)
        {
            // A single search coroutine runs at a time. It clears this field when it ends, which
            // allows the next search.
            if (findTargetCoroutine == null)
            {
                findTargetCoroutine = StartCoroutine(FindTargetObjectRepeatedly());
            }
            return;
        }

        // ターゲットの高さを親オブジェクトの高さに設定
        Vector3 targetPosition = targetObject.transform.position;
        targetPosition.y = orbitParent.transform.position.y;

        // 飛んでいく方向を計算
        flyDirection = (targetPosition - orbitParent.transform.position).normalized;

        Vector3 currentPosition = orbitParent.transform.position;
        currentPosition += flyDirection * flySpeed * Time.deltaTime;
        currentPosition.y = transform.position.y; // 高さを保つ
        orbitParent.transform.position = currentPosition;
    }

    /// <summary>
    /// Searches once a second until a target exists; a destroyed target then compares equal to
    /// null, so TrackTarget starts a new search.
    /// </summary>
    private IEnumerator FindTargetObjectRepeatedly()
    {
        while (targetObject == null)
        {
            FindTargetObject();
            yield return new WaitForSeconds(1.0f);
        }
        findTargetCoroutine = null;
    }

    /// <summary>
    /// Interpolates from the object's current scale and snaps to targetScale after the loop,
    /// because time/duration stays below 1 inside it; a duration of 0 or less sets targetScale at
    /// once.
    /// </summary>
    private IEnumerator ScaleObject(GameObject obj, Vector3 targetScale, float duration)
    {
        Vector3 initialScale = obj.transform.localScale;
        float time = 0.0f;

        while (time < duration)
        {
            obj.transform.localScale = Vector3.Lerp(initialScale, targetScale, time / duration);
            time += Time.deltaTime;
            yield return null;
        }

        obj.transform.localScale = targetScale;
    }
    /// <summary>
    /// Shrinks the objects one after another, then waits one more scaleDownTime before destroying
    /// them: 3 objects with scaleDownTime 2 take 8 seconds in all.
    /// </summary>
    private IEnumerator DestroyOrbitingObjects()
    {
        if (orbitingObjects != null)
        {
            foreach (GameObject obj in orbitingObjects)
            {
                if (obj != null)
                {
                    yield return scaleCoroutine = StartCoroutine(ScaleObject(obj, Vector3.zero, scaleDownTime));
                }
            }

            yield return new WaitForSeconds(scaleDownTime); // すべてのスケールダウンが終わるのを待つ

            foreach (GameObject obj in orbitingObjects)
            {
                if (obj != null)
                {
                    Destroy(obj);
                }
            }

            orbitingObjects = new GameObject[0]; // 配列をクリア
        }

        if (orbitParent != null)
        {
            Destroy(orbitParent);
        }
    }

    public void ManualDestroyOrbitingObjects()
    {
        // A build, throw or destroy still running stops first, as in GenerateOrbitingObjects.
        StopRunningCoroutines();
        // The handle goes into ringCoroutine, so a later rebuild or manual destroy stops this one
        // first.
        ringCoroutine = StartCoroutine(DestroyOrbitingObjects());
    }

    /// <summary>
    /// Stops the running build, destroy and throw, and the grow or shrink nested in them.
    /// </summary>
    private void StopRunningCoroutines()
    {
        if (generateCoroutine != null)
        {
            StopCoroutine(generateCoroutine);
        }

        if (throwCoroutine != null)
        {
            StopCoroutine(throwCoroutine);
        }

        if (ringCoroutine != null)
        {
            StopCoroutine(ringCoroutine);
        }

        // Stopping an outer coroutine does not stop a nested one it is waiting on, so the running
        // ScaleObject is stopped through its own handle.
        if (scaleCoroutine != null)
        {
            StopCoroutine(scaleCoroutine);
        }
    }
}
