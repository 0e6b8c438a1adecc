/*
 * Places numberOfObjects prefab copies as children of this object in a flat circle when a caller
 * asks. Each frame it then sets their world positions around this object on a spinning circle
 * whose radius swings between minDistance and maxDistance. Nothing is built in Start; Update stays
 * idle until GenerateOrbitingObjects runs, and again after DestroyOrbitingObjects empties the
 * array.
 */
using UnityEngine;

public class OrbitingObjects : MonoBehaviour
{
    public GameObject orbitPrefab; // 配置するプレハブ
    public int numberOfObjects = 3; // 配置するオブジェクトの数
    public float radius = 3f; // 中心から外側への距離
    public float rotationSpeed = 50f; // 回転速度
    public float minDistance = 2f; // 距離変更の最小値
    public float maxDistance = 4f; // 距離変更の最大値
    public float orbitSpeed = 1f; // 回転速度の係数

    public float distanceChangeSpeed = 1f; // 距離の変化速度

    private GameObject[] orbitingObjects; // 生成されたオブジェクトの配列

    public void Start()
    {
    }
    // 呼び出し元から指定した数のプレハブを中心から外側に配置するメソッド
    public void GenerateOrbitingObjects()
    {
        orbitingObjects = new GameObject[numberOfObjects];

        // Slots are spaced 360 / numberOfObjects degrees apart, so 4 objects sit at 0, 90, 180 and
        // 270. radius applies only to this first placement and is replaced on the first Update.
        for (int i = 0; i < numberOfObjects; i++)
        {
            // 1つのオブジェクトの回転角度を計算
            float angle = i * (360f / numberOfObjects);

            // 配置位置を計算（水平方向に回転配置）
            Vector3 orbitPosition = Quaternion.Euler(0, angle, 0) * Vector3.forward * radius;

            // プレハブを生成し、配列に格納
            orbitingObjects[i] = Instantiate(orbitPrefab, transform.position + orbitPosition, Quaternion.identity, this.transform);
        }
    }

    // 回転と距離変更を行う
    public void Update()
    {
        // Children are set in world space from this object's position every frame, so this
        // object's own rotation does not turn the ring.
        if (orbitingObjects == null || orbitingObjects.Length == 0) return;

        // 動的に変化する距離計算のための時間
        float t = Time.time;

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
            orbitingObjects[i].transform.position = transform.position + orbitPosition;

            // プレハブの回転
            orbitingObjects[i].transform.LookAt(transform.position); // 中心に向ける
        }
    }

    // 子オブジェクトを削除するメソッド
    public void DestroyOrbitingObjects()
    {
        if (orbitingObjects != null)
        {
            foreach (GameObject obj in orbitingObjects)
            {
                Destroy(obj); // プレハブを削除
            }
            // The empty array keeps Update idle after the destroy.
            orbitingObjects = new GameObject[0]; // 配列をクリア
        }
    }
}
