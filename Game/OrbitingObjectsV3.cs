/*
 * Builds a ring of prefab copies under a new "OrbitParent" object around this object, grows them
 * in together, and keeps them circling with a radius that swings between minDistance and
 * maxDistance. After delayBeforeThrow it can either launch the ring once in a fixed direction
 * toward a tagged object (targetThrow) or steer it toward that object every frame (targetTrack),
 * raising a UnityEvent just before either. Update picks flying, then tracking, then circling from
 * two flags. Every public entry point stops the running coroutines before starting its own chain.
 * Teardown has two paths: an immediate one used before each rebuild, and a DOTween shrink.
 */
using UnityEngine;
using DG.Tweening; // DOTweenを使用する場合
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events; // UnityEventを使用する場合

public class OrbitingObjectsV3 : MonoBehaviour
{
    public GameObject orbitPrefab; // 配置するプレハブ
    public int numberOfObjects = 3; // 配置するオブジェクトの数
    public float radius = 3f; // 中心から外側への距離
    public float rotationSpeed = 50f; // 回転速度
    public float minDistance = 2f; // 距離変更の最小値
    public float maxDistance = 4f; // 距離変更の最大値
    public float orbitSpeed = 1f; // 回転速度の係数

    public float distanceChangeSpeed = 1f; // 距離の変化速度

    private GameObject orbitParent; // 回転するプレハブをまとめる親オブジェクト
    private GameObject[] orbitingObjects; // 生成されたオブジェクトの配列

    public bool targetThrow; // ターゲットに向かって飛ぶかどうか
    public bool targetTrack; // ターゲットを追跡するかどうか

    [SerializeField,Tag]
    private string targetTag = "Enemy";  // ターゲットのタグ
    public float flySpeed = 10f; // プレハブが飛ぶ速度

    public float delayBeforeThrow = 2f; // 飛ばされる前の待機時間
    public float scaleUpTime = 2f; // プレハブが大きくなる時間
    public float scaleDownTime = 2f; // プレハブが小さくなる時間



    /// <summary>
    /// Flying takes priority over tracking in Update; only GenerateOrbitingObjects clears either
    /// flag.
    /// </summary>
    private bool isFlyingTowardsTarget = false; // ターゲットに向かって飛ぶかどうか
    private bool isTrackingTarget = false; // ターゲットを追跡するかどうか
    private Vector3 flyDirection; // 飛ぶ方向
    private GameObject targetObject; // ターゲットのオブジェクト

    private Coroutine throwCoroutine;
    private Coroutine generateCoroutine;
    /// <summary>
    /// Non-null while a repeated search is running; TrackTarget checks it so that it starts at most
    /// one search.
    /// </summary>
    private Coroutine findTargetCoroutine;

    // アクション前のUnityEvent
    public UnityEvent onThrowStart; // 飛行前に実行
    public UnityEvent onTrackStart; // 追跡前に実行

    public void Start()
    {
    }

    // ターゲットを持つオブジェクトを消すメソッド
    // DOTweenを使用してオブジェクトを消すメソッド
    public void ManualDestroyTargetObjectAnim(float duration = 0.1f) // 外部から時間を指定可能
    {
        // A build, scale-up or delayed throw or chase still running stops first, as in
        // GenerateOrbitingObjects.
        StopAllActiveCoroutines();

        // A duration of zero means each object is destroyed after WaitForSeconds(0), one frame
        // apart. Kept in activeCoroutines, so a new generation stops it.
        activeCoroutines.Add(StartCoroutine(DestroyTargetObjectWithDotween(duration))); // durationを渡す
    }

    // DOTweenを使用してオブジェクトを消すコルーチン
    IEnumerator DestroyTargetObjectWithDotween(float duration)
    {
        // Objects shrink one after another, so 3 objects with duration 0.1 take 0.3 seconds, plus
        // another 0.1 for the parent. Until the array is replaced at the end, Update keeps moving
        // the remaining objects; destroyed entries compare equal to null and are skipped.
        if (orbitingObjects != null)
        {
            foreach (GameObject obj in orbitingObjects)
            {
                if (obj != null)
                {
                    // DOTweenでオブジェクトのスケールを0に縮小
                    obj.transform.DOScale(Vector3.zero, duration).SetEase(Ease.InOutQuad);
                    // The wait matches the tween length, so each object is destroyed once its
                    // shrink has had its full time.
                    yield return new WaitForSeconds(duration); // 縮小アニメーションが終了するまで待機
                    Destroy(obj); // オブジェクトを破棄
                }
            }
        }

        if (orbitParent != null)
        {
            // 親オブジェクトのスケールを0に
            orbitParent.transform.DOScale(Vector3.zero, duration).SetEase(Ease.InOutQuad);
            yield return new WaitForSeconds(duration); // 縮小アニメーションが終了するまで待機
            Destroy(orbitParent); // 親オブジェクトを破棄
        }

        orbitingObjects = new GameObject[0]; // 配列をクリア
    }

    public void GenerateOrbitingObjects()
    {
        // Stops the build and the delayed throw or chase held in their fields, and every
        // coroutine listed in activeCoroutines.
        StopAllActiveCoroutines(); // すべての処理をリセット

        // Cleared before the new ring exists; otherwise Update would fly or chase with it at once.
        isFlyingTowardsTarget = false; // プレハブが飛ぶフラグをリセット
        isTrackingTarget = false; // プレハブが追跡フラグをリセット

        generateCoroutine = StartCoroutine(DestroyAndGenerateOrbitingObjects());
    }

    public void Update()
    {
        // Idle before the first ring and after either destroy path empties the array.
        if (orbitingObjects == null || orbitingObjects.Length == 0) return;

        if (isFlyingTowardsTarget)
        {
            FlyTowardsTarget();
        }
        else if (isTrackingTarget)
        {
            // ターゲットを追跡する処理
            TrackTarget();
        }
        else
        {
            RotateAroundCenter();
        }
    }

    /// <summary>
    /// With numberOfObjects 4, rotationSpeed 50, orbitSpeed 1 and Time.time 1, object 2 sits at 180
    /// + 50 = 230 degrees. PingPong(1, 1) is 1 when distanceChangeSpeed is 1, giving a radius of
    /// maxDistance. The parent is re-centered on this object, and children are placed relative to
    /// it.
    /// </summary>
    private void RotateAroundCenter()
    {
        float t = Time.time;
        if (orbitParent != null)
        {
            orbitParent.transform.position = transform.position;
            for (int i = 0; i < orbitingObjects.Length; i++)
            {
                float angle = i * (360f / numberOfObjects) + t * rotationSpeed * orbitSpeed;
                float currentRadius = Mathf.Lerp(minDistance, maxDistance, Mathf.PingPong(t * distanceChangeSpeed, 1f));
                Vector3 orbitPosition = Quaternion.Euler(0, angle, 0) * Vector3.forward * currentRadius;
                if (orbitingObjects[i] != null)
                {
                    orbitingObjects[i].transform.localPosition = orbitPosition;
                    orbitingObjects[i].transform.LookAt(transform.position);
                }
            }
        }
    }

    private IEnumerator DestroyAndGenerateOrbitingObjects()
    {
        if (orbitingObjects != null)
        {
            // Runs whenever the array exists, including the empty one left by a destroy; this
            // teardown takes about two frames.
            yield return StartCoroutine(DestroyOrbitingObjects());
        }

        // The parent is not a child of this object; RotateAroundCenter moves it onto this object
        // each frame.
        orbitParent = new GameObject("OrbitParent");
        orbitParent.transform.position = transform.position;
        orbitingObjects = new GameObject[numberOfObjects];

        for (int i = 0; i < numberOfObjects; i++)
        {
            float angle = i * (360f / numberOfObjects);
            Vector3 orbitPosition = Quaternion.Euler(0, angle, 0) * Vector3.forward * radius;
            GameObject obj = Instantiate(orbitPrefab, orbitParent.transform.position + orbitPosition, Quaternion.identity, orbitParent.transform);
            obj.transform.localScale = Vector3.zero;
            orbitingObjects[i] = obj;
        }

        // 1フレーム待機して明示的に初期化を保証
        yield return null;

        yield return StartCoroutine(ScaleObjectsUp());

        if (targetThrow)
        {
            // Throwing wins when both targetThrow and targetTrack are set. throwCoroutine holds
            // whichever coroutine started, so a new generation can stop it.
            throwCoroutine = StartCoroutine(ThrowAfterDelay());
        }
        else if (targetTrack)
        {
            throwCoroutine = StartCoroutine(TrackAfterDelay());
        }
    }

    /// <summary>
    /// All objects grow at once in separate coroutines, and the wait lasts one scaleUpTime, so 3
    /// objects with scaleUpTime 2 reach full size after about 2 seconds.
    /// </summary>
    private IEnumerator ScaleObjectsUp()
    {
        foreach (GameObject obj in orbitingObjects)
        {
            if (obj != null)
            {
                // Kept in activeCoroutines, so restarting generation stops one that is still
                // running.
                activeCoroutines.Add(StartCoroutine(ScaleObject(obj, Vector3.one, scaleUpTime)));
            }
        }

        // すべてのオブジェクトのスケール変更が完了するまで待機
        yield return new WaitForSeconds(scaleUpTime);
    }

    private IEnumerator ThrowAfterDelay()
    {
        // The delay counts from the end of the scale-up wait.
        yield return new WaitForSeconds(delayBeforeThrow);

        // 飛行前のイベントを実行
        onThrowStart.Invoke();

        // ターゲットを検索
        FindTargetObject();

        // If no target is found, the ring keeps circling, nothing is logged, and the event has
        // already been raised.
        if (targetObject != null)
        {
            Vector3 targetPosition = targetObject.transform.position;
            targetPosition.y = orbitParent.transform.position.y; // Y軸を固定
            flyDirection = (targetPosition - orbitParent.transform.position).normalized; // 飛行方向を設定
            isFlyingTowardsTarget = true; // 飛行フラグを立てる
        }
    }

    private IEnumerator TrackAfterDelay()
    {
        yield return new WaitForSeconds(delayBeforeThrow);

        // 追跡前のイベントを実行
        onTrackStart.Invoke();

        // Set without any search; TrackTarget looks for the target itself, and searches again
        // whenever it is missing.
        isTrackingTarget = true;
    }


    private void FindTargetObject()
    {
        // Gives null when no active object has the tag; flyDirection is then left unchanged.
        targetObject = GameObject.FindGameObjectWithTag(targetTag);
        if (targetObject != null)
        {
            Vector3 targetPosition = targetObject.transform.position;
            targetPosition.y = orbitParent.transform.position.y;
            flyDirection = (targetPosition - orbitParent.transform.position).normalized;
        }
    }

    private void FlyTowardsTarget()
    {
        if (orbitParent != null)
        {
            // The direction is fixed at launch, so the ring does not follow a target that moves.
            // The ring travels flySpeed units per second at this object's height.
            Vector3 newPosition = orbitParent.transform.position + flyDirection * flySpeed * Time.deltaTime;
            newPosition.y = transform.position.y;
            orbitParent.transform.position = newPosition;

            // 飛行中も子プレハブの公転を継続
            for (int i = 0; i < orbitingObjects.Length; i++)
            {
                if (orbitingObjects[i] != null)
                {
                    float angle = i * (360f / numberOfObjects) + Time.time * rotationSpeed * orbitSpeed;
                    float currentRadius = Mathf.Lerp(minDistance, maxDistance, Mathf.PingPong(Time.time * distanceChangeSpeed, 1f));
                    Vector3 orbitPosition = Quaternion.Euler(0, angle, 0) * Vector3.forward * currentRadius;

                    orbitingObjects[i].transform.localPosition = orbitPosition;
                    orbitingObjects[i].transform.LookAt(orbitParent.transform.position);
                }
            }
        }
    }


    private void TrackTarget()
    {
        // ターゲットがnullの場合、再度ターゲットを検索して追跡を継続
        if (targetObject == null)
        {
            // While no target exists, the ring neither moves nor circles, because the method
            // returns before the orbit loop. A target that is destroyed compares equal to null and
            // starts a new search.
            if (findTargetCoroutine == null)
            {
                findTargetCoroutine = StartCoroutine(FindTargetObjectRepeatedly());
            }
            return;
        }

        // ターゲットの現在位置に向かって進む
        Vector3 targetPosition = targetObject.transform.position;
        targetPosition.y = orbitParent.transform.position.y; // Y軸を固定
        // Recomputed every frame so the ring homes on a moving target. When the parent lands on
        // it, the near-zero difference normalizes to a zero vector and the ring stops.
        flyDirection = (targetPosition - orbitParent.transform.position).normalized;

        // 移動処理
        Vector3 newPosition = orbitParent.transform.position + flyDirection * flySpeed * Time.deltaTime;
        // Height comes from this object, while the direction above was leveled at the parent's
        // height.
        newPosition.y = transform.position.y; // Y軸を固定
        orbitParent.transform.position = newPosition;

        // 子オブジェクトの公転処理を継続
        for (int i = 0; i < orbitingObjects.Length; i++)
        {
            if (orbitingObjects[i] != null)
            {
                float angle = i * (360f / numberOfObjects) + Time.time * rotationSpeed * orbitSpeed;
                float currentRadius = Mathf.Lerp(minDistance, maxDistance, Mathf.PingPong(Time.time * distanceChangeSpeed, 1f));
                Vector3 orbitPosition = Quaternion.Euler(0, angle, 0) * Vector3.forward * currentRadius;

                // 子オブジェクトの位置を相対的に更新
                orbitingObjects[i].transform.localPosition = orbitPosition;
                orbitingObjects[i].transform.LookAt(orbitParent.transform.position); // 中心を向く
            }
        }
    }

    private IEnumerator FindTargetObjectRepeatedly()
    {
        // Searches once right away, then once a second until a target is found. The field is
        // cleared at the end so a later loss of the target can start a new search.
        while (targetObject == null)
        {
            FindTargetObject(); // ターゲットを再検索
            yield return new WaitForSeconds(1f); // 1秒ごとに検索
        }
        findTargetCoroutine = null;
    }


    private IEnumerator ScaleObject(GameObject obj, Vector3 targetScale, float duration)
    {
        Vector3 initialScale = obj.transform.localScale;
        float time = 0f;

        // With duration 2 and time 0.5, the scale is a quarter of the way to the target. A
        // duration of zero or less skips the loop and sets the target scale in the same frame.
        while (time < duration)
        {
            obj.transform.localScale = Vector3.Lerp(initialScale, targetScale, time / duration);
            time += Time.deltaTime;
            yield return null;
        }

        obj.transform.localScale = targetScale;
    }

    // プレハブを削除するコルーチン
    private IEnumerator DestroyOrbitingObjects()
    {
        // Removes the ring without animation. Each child is detached at its world position and
        // passed to Destroy, which Unity carries out after the current frame's update. The yield
        // lets that happen before the parent goes and the array is reset.
        if (orbitingObjects != null)
        {
            // すべてのプレハブを親子関係から外し、同じ位置を維持
            foreach (GameObject obj in orbitingObjects)
            {
                if (obj != null)
                {
                    Vector3 currentPosition = obj.transform.position; // 現在の位置を保存
                    obj.transform.parent = null; // 親子関係を解除
                    obj.transform.position = currentPosition; // 位置を再設定

                    // 即座に削除
                    Destroy(obj);
                }
            }

            // フレーム終了まで待機
            yield return null;
        }

        // 親オブジェクトを削除
        if (orbitParent != null)
        {
            Destroy(orbitParent);
        }

        // 配列をリセット
        orbitingObjects = new GameObject[0];

        yield return null;
    }


    // すべてのアクティブなコルーチンを停止するメソッド
    private void StopAllActiveCoroutines()
    {
        // activeCoroutines holds the scale-up and DOTween destroy coroutines; clearing it after
        // stopping them keeps the list from growing across generations.
        if (generateCoroutine != null) StopCoroutine(generateCoroutine);
        if (throwCoroutine != null) StopCoroutine(throwCoroutine);
        foreach (var coroutine in activeCoroutines)
        {
            StopCoroutine(coroutine);
        }
        activeCoroutines.Clear(); // 停止後はリストをクリア
    }

    // 手動でオブジェクトを削除するメソッド
    public void ManualDestroyOrbitingObjects()
    {
        // A build, scale-up or delayed throw or chase still running stops first, as in
        // GenerateOrbitingObjects.
        StopAllActiveCoroutines();
        StartCoroutine(DestroyOrbitingObjects());
    }

    // 実行するコルーチンを管理する
    List<Coroutine> activeCoroutines = new List<Coroutine>();
}
