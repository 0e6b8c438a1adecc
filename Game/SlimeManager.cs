/*
 * At Start, spawns initialSlimeCount copies of slimePrefab as children of this object at random
 * spots near it, and passes this manager to each SlimeControllerV2 found on them. SpawnSlime is
 * public, so a controller can request more slimes.
 */
using UnityEngine;

public class SlimeManager : MonoBehaviour
{
    public GameObject slimePrefab; // スライムのプレハブ
    public int initialSlimeCount = 5; // 最初に生成するスライムの数
    public float maxSizeForSplit = 2f; // スライムが分裂できる最大のサイズ

    void Start()
    {
        // スライムの初期生成
        for (int i = 0; i < initialSlimeCount; i++)
        {
            SpawnSlime();
        }
    }

    // スライムを生成する
    public void SpawnSlime()
    {
        // スライムのプレハブを生成
        GameObject newSlime = Instantiate(slimePrefab, GetRandomSpawnPosition(), Quaternion.identity);

        // 親オブジェクトを設定（管理のため）
        newSlime.transform.parent = this.transform;

        // スライムのコントローラーを取得して、初期設定を行う
        var slimeController = newSlime.GetComponent<SlimeControllerV2>();
        if (slimeController != null)
        {
            // maxSizeForSplit is passed as the initialSize argument.
            slimeController.InitializeSplitSettings(this, maxSizeForSplit); // 分裂設定を初期化
        }
    }

    // ランダムな生成位置を決定（フィールド範囲内）
    private Vector3 GetRandomSpawnPosition()
    {
        float x = Random.Range(-2f, 2f); // X軸方向にランダム
        float z = Random.Range(-2f, 2f); // Z軸方向にランダム
        // y is an absolute world height from 0.5 to 2, while x and z are offsets within 2 units of
        // this object.
        float y = Random.Range(0.5f, 2f);    // 地面の上側
        return new Vector3(transform.position.x + x, y, transform.position.z + z);
    }
}
