/*
 * Builds a ring of prefab copies under a new "OrbitParent" object around this object, grows them
 * in, keeps them circling with a radius that swings between minDistance and maxDistance, and can
 * later launch the whole ring toward an object carrying targetTag. Each public entry point stops
 * the running coroutines first. One coroutine chain then shrinks and destroys any old ring, builds
 * the new one at zero scale, scales it up and, if targetThrow is set, starts the delayed throw.
 * Update reads the shared orbitingObjects array and the isFlyingTowardsTarget flag to choose
 * between circling and flying.
 */
using UnityEngine;
using System.Collections;

public class GenerateOrbitingObjectsV2 : MonoBehaviour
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

    public string targetTag = "Enemy"; // ターゲットのタグを指定する変数
    public float flySpeed = 10f; // プレハブが飛ぶ速度

    public float delayBeforeThrow = 2f; // 飛ばされる前の待機時間
    public float scaleUpTime = 2f; // プレハブが大きくなる時間
    public float scaleDownTime = 2f; // プレハブが小さくなる時間

    private bool isFlyingTowardsTarget = false; // ターゲットに向かって飛ぶかどうか
    private Vector3 flyDirection; // 飛ぶ方向
    private GameObject targetObject; // ターゲットのオブジェクト

    private Coroutine throwCoroutine;
    private Coroutine generateCoroutine;
    private Coroutine ringCoroutine;
    private Coroutine scaleCoroutine;

    public void Start()
    {
        GenerateOrbitingObjects();
    }

    // 回転するプレハブを中心から指定した距離と数で配置するメソッド
    public void GenerateOrbitingObjects()
    {
        // Stopping these coroutines, the nested grow or shrink included, keeps an earlier
        // generate, destroy or throw from running alongside the new one.
        StopRunningCoroutines();

        // Cleared before the new ring exists, because if it stayed set, Update would send the
        // fresh ring along the previous flyDirection as soon as it appears.
        isFlyingTowardsTarget = false; // フラグをリセット
        generateCoroutine = StartCoroutine(DestroyAndGenerateOrbitingObjects());
    }



    public void Update()
    {
        // Stays idle until the first ring is created, and again after DestroyOrbitingObjects swaps
        // in an empty array.
        if (orbitingObjects == null || orbitingObjects.Length == 0) return;

        if (isFlyingTowardsTarget)
        {
            // ターゲットに向かって飛ぶ処理
            FlyTowardsTarget();
        }
        else
        {
            // 回転させる
            RotateAroundCenter();
        }
    }

    /// <summary>
    /// Re-centers the parent on this object each frame and sets every child's local position from
    /// time alone. The spacing set at creation with radius is therefore replaced on the first frame
    /// by the minDistance to maxDistance swing.
    /// </summary>
    private void RotateAroundCenter()
    {
        // 動的に変化する距離計算のための時間
        float t = Time.time;

        // 親オブジェクトの位置を中心に合わせる
        if (orbitParent != null)
        {
            orbitParent.transform.position = transform.position;

            // 回転速度と距離変更速度の計算
            for (int i = 0; i < orbitingObjects.Length; i++)
            {
                // 配置オブジェクトの回転角度を計算（中心を基準に）
                float angle = i * (360f / numberOfObjects) + t * rotationSpeed * orbitSpeed;

                // 距離を動的に変更（中心に近づいたり遠ざかったりする）
                float currentRadius = Mathf.Lerp(minDistance, maxDistance, Mathf.PingPong(t * distanceChangeSpeed, 1f));

                // 新しい回転位置を計算（中心を基準に配置）
                Vector3 orbitPosition = Quaternion.Euler(0, angle, 0) * Vector3.forward * currentRadius;

                // プレハブの位置を更新
                if (orbitingObjects[i] != null)
                {
                    // The angle is the slot offset plus the elapsed spin: with 3 objects,
                    // rotationSpeed 50, orbitSpeed 1 and Time.time 2, object 1 sits at 120 + 100 =
                    // 220 degrees. PingPong runs 0 to 1 and back, so with minDistance 2,
                    // maxDistance 4 and distanceChangeSpeed 1, time 1.5 gives 0.5 and a radius of
                    // 3, shared by every child.
                    orbitingObjects[i].transform.localPosition = orbitPosition;

                    // プレハブの回転
                    orbitingObjects[i].transform.LookAt(transform.position); // 中心に向ける
                }
            }
        }
    }

    // プレハブを削除してから生成するコルーチン（待機処理を含む）
    private IEnumerator DestroyAndGenerateOrbitingObjects()
    {
        // 既存のオブジェクトを削除
        if (orbitingObjects != null)
        {
            // Also runs when the array is the empty one left by an earlier destroy, so a rebuild
            // still waits out that coroutine's scaleDownTime pause. ringCoroutine is kept so a new
            // call can stop it.
            yield return ringCoroutine = StartCoroutine(DestroyOrbitingObjects()); // 削除が完了するのを待つ
        }

        // 新しい親ゲームオブジェクトを作成
        orbitParent = new GameObject("OrbitParent");
        // The parent is not made a child of this object; RotateAroundCenter moves it onto this
        // object every frame instead.
        orbitParent.transform.position = transform.position; // 初期位置を設定

        // 新しいオブジェクトを生成
        orbitingObjects = new GameObject[numberOfObjects];

        // A numberOfObjects of zero gives an empty array, leaving Update idle; a negative value
        // makes the array allocation throw.
        for (int i = 0; i < numberOfObjects; i++)
        {
            // 1つのオブジェクトの回転角度を計算
            float angle = i * (360f / numberOfObjects);

            // 配置位置を計算（水平方向に回転配置）
            Vector3 orbitPosition = Quaternion.Euler(0, angle, 0) * Vector3.forward * radius;

            // プレハブを生成し、配列に格納し、親オブジェクトの子として生成
            GameObject obj = Instantiate(orbitPrefab, orbitParent.transform.position + orbitPosition, Quaternion.identity, orbitParent.transform);

            // Children start invisible at zero scale until ScaleObjectsUp grows them.
            obj.transform.localScale = Vector3.zero; // 初期サイズを0に設定

            orbitingObjects[i] = obj;
        }

        // プレハブを大きくするコルーチンの呼び出し
        yield return ringCoroutine = StartCoroutine(ScaleObjectsUp());

        // 指定された時間後にターゲットに向かって飛ばす
        if (targetThrow)
        {
            // Not awaited: the generate coroutine ends here while the throw waits on its own.
            throwCoroutine = StartCoroutine(ThrowAfterDelay());
        }
    }

    // プレハブを順番に大きくする
    private IEnumerator ScaleObjectsUp()
    {
        // サイズを変更していく処理
        foreach (GameObject obj in orbitingObjects)
        {
            // Objects grow one after another, each waiting for the previous one, so 3 objects with
            // scaleUpTime 2 take 6 seconds. scaleCoroutine holds the current grow so
            // StopRunningCoroutines can cut it short.
            if (obj != null)
            {
                yield return scaleCoroutine = StartCoroutine(ScaleObject(obj, Vector3.one, scaleUpTime));
            }
        }
    }

    // 一定時間待機した後にターゲットに向かって飛ばす
    private IEnumerator ThrowAfterDelay()
    {
        // The delay counts from the moment the last object finishes growing.
        yield return new WaitForSeconds(delayBeforeThrow);
        // FindTargetObject also sets a flat flyDirection, which the next lines replace with a
        // flat direction measured from this object.
        FindTargetObject();

        // When no tagged object exists, the flag stays false and the ring keeps circling this
        // object.
        if (targetObject != null)
        {
            // Measured from this object, not from OrbitParent, and level, as the flight keeps
            // this object's height.
            Vector3 targetPosition = targetObject.transform.position;
            targetPosition.y = transform.position.y;
            flyDirection = (targetPosition - transform.position).normalized;
            isFlyingTowardsTarget = true; // ターゲットに向かって飛ぶフラグを立てる
        }
    }


    // ターゲットを検索し、飛行方向を設定するメソッド（Y軸を無視）
    private void FindTargetObject()
    {
        // FindGameObjectWithTag returns one active object with the tag, or null when there is
        // none.
        targetObject = GameObject.FindGameObjectWithTag(targetTag);
        if (targetObject == null)
        {
            Debug.LogError("ターゲットオブジェクトがタグ " + targetTag + " で見つかりませんでした。");
            return;
        }

        // プレハブの飛行方向を計算（Y軸を無視）
        Vector3 targetPosition = targetObject.transform.position;
        // Reads orbitParent, which the generate coroutine has created before it starts any throw.
        targetPosition.y = orbitParent.transform.position.y; // 親オブジェクトのY軸と同じに保つ
        flyDirection = (targetPosition - orbitParent.transform.position).normalized;
    }

    private void FlyTowardsTarget()
    {
        // ターゲットに向かって移動
        if (orbitParent != null)
        {
            // With flySpeed 10 and a deltaTime of 0.02, the parent moves 0.2 units a frame. The
            // move repeats every frame while the flag is set, and the center no longer follows
            // this object; only GenerateOrbitingObjects clears the flag.
            Vector3 newPosition = orbitParent.transform.position + flyDirection * flySpeed * Time.deltaTime;
            newPosition.y = transform.position.y; // Y軸を固定
            orbitParent.transform.position = newPosition;

            // 軌道を回転させる処理
            for (int i = 0; i < orbitingObjects.Length; i++)
            {
                if (orbitingObjects[i] != null)
                {
                    float angle = i * (360f / numberOfObjects) + Time.time * rotationSpeed * orbitSpeed;
                    float currentRadius = Mathf.Lerp(minDistance, maxDistance, Mathf.PingPong(Time.time * distanceChangeSpeed, 1f));
                    Vector3 orbitPosition = Quaternion.Euler(0, angle, 0) * Vector3.forward * currentRadius;

                    // 子プレハブの位置を相対的に更新
                    orbitingObjects[i].transform.localPosition = orbitPosition;
                    // During flight the children face the moving parent rather than this object.
                    orbitingObjects[i].transform.LookAt(orbitParent.transform.position); // 中心に向ける
                }
            }
        }
    }

    // プレハブのサイズを変更するコルーチン
    private IEnumerator ScaleObject(GameObject obj, Vector3 targetScale, float duration)
    {
        // Starts from the current scale, so a shrink begins wherever a stopped grow left off.
        Vector3 initialScale = obj.transform.localScale;
        float time = 0f;

        // With duration 2 and time 0.5, the scale is a quarter of the way to the target. A
        // duration of zero or less skips the loop and sets the target scale in the same frame,
        // without waiting.
        while (time < duration)
        {
            obj.transform.localScale = Vector3.Lerp(initialScale, targetScale, time / duration);
            time += Time.deltaTime;
            yield return null;
        }

        // Needed because the last Lerp fraction inside the loop is below 1.
        obj.transform.localScale = targetScale;
    }

    // プレハブを削除するコルーチン
    private IEnumerator DestroyOrbitingObjects()
    {
        if (orbitingObjects != null)
        {
            foreach (GameObject obj in orbitingObjects)
            {
                if (obj != null)
                {
                    // Objects shrink one at a time: 3 objects with scaleDownTime 2 take 6 seconds,
                    // and the wait below adds another 2 before anything is destroyed.
                    yield return scaleCoroutine = StartCoroutine(ScaleObject(obj, Vector3.zero, scaleDownTime));
                }
            }

            yield return new WaitForSeconds(scaleDownTime); // 小さくなるまで待機

            foreach (GameObject obj in orbitingObjects)
            {
                if (obj != null)
                {
                    Destroy(obj);
                }
            }
            // Empty rather than null, which idles Update but still sends the next generate through
            // this coroutine.
            orbitingObjects = new GameObject[0]; // 配列をクリア
        }

        if (orbitParent != null)
        {
            // Destroying the parent also takes with it any children still attached to it.
            Destroy(orbitParent);
        }
    }

    // 手動でオブジェクトを削除するメソッド
    public void ManualDestroyOrbitingObjects()
    {
        // A generate, throw or destroy still running stops first, as in GenerateOrbitingObjects.
        StopRunningCoroutines();
        // Held in ringCoroutine so a later generate or destroy call can stop this one.
        ringCoroutine = StartCoroutine(DestroyOrbitingObjects());
    }

    // 実行中の生成・投擲・拡大縮小コルーチンをすべて停止する
    private void StopRunningCoroutines()
    {
        if (generateCoroutine != null) StopCoroutine(generateCoroutine);
        if (throwCoroutine != null) StopCoroutine(throwCoroutine);
        if (ringCoroutine != null) StopCoroutine(ringCoroutine);
        if (scaleCoroutine != null) StopCoroutine(scaleCoroutine);
    }
}
