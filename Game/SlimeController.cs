/*
 * Makes the object hop in place bounceCount times through chained DOTween jumps, starting in
 * Start. A caller can split it once into two copies of slimePrefab, scaled by childScaleFactor and
 * placed at random nearby. Each copy has its own controller, so it can split again while its x
 * scale stays above minSize.
 */
using UnityEngine;
using DG.Tweening;

public class SlimeController : MonoBehaviour
{
    public float bounceForceY = 7f;   // Y軸の跳ねる力
    public float bounceForceXZ = 2f;  // XZ軸の飛び出す力
    public float minSize = 0.5f;      // 最小サイズ（分裂の終了条件）
    public float childScaleFactor = 0.75f; // 子スライムのスケール倍率
    public float bounceDuration = 0.5f;    // 跳ねる時間
    public int bounceCount = 2;    // 跳ねる回数

    private bool canSplit = true; // 分裂可能かどうかを制御

    // 分裂するスライムのプレハブ
    public GameObject slimePrefab;

    private int currentBounceCount; // 現在の跳ねた回数

    void Start()
    {
        currentBounceCount = 0; // 初期値を0に設定
        BounceAnimation(); // 初回動作
    }

    // 分裂メソッド
    public void Split()
    {
        // With a scale of 1, childScaleFactor 0.75 and minSize 0.5, children are 0.75 and
        // grandchildren 0.5625, which can still split into 0.42 slimes; slimes at 0.42 cannot
        // split.
        if (canSplit && transform.localScale.x > minSize) // 分裂できるか確認
        {
            // プレハブを2つ生成（位置をランダムに調整）
            SpawnSlime(GetRandomSpawnPosition());
            SpawnSlime(GetRandomSpawnPosition());

            // 自身の分裂を無効化
            canSplit = false;
        }
        else
        {
            Debug.Log("分裂失敗：大きさが一定以下か、既に分裂しています。");
        }
    }

    // ランダムな生成位置を取得
    private Vector3 GetRandomSpawnPosition()
    {
        // The offset lies within a circle of radius bounceForceXZ on the horizontal plane, at this
        // slime's height.
        Vector2 randomCircle = Random.insideUnitCircle * bounceForceXZ; // 円形ランダム範囲
        return new Vector3(randomCircle.x, 0, randomCircle.y) + transform.position;
    }

    // プレハブの生成処理
    private void SpawnSlime(Vector3 position)
    {
        // プレハブ生成
        GameObject newSlime = Instantiate(slimePrefab, position, Quaternion.identity);

        // 生成位置を少し上げる
        newSlime.transform.position = new Vector3(newSlime.transform.position.x, newSlime.transform.position.y + 0.1f, newSlime.transform.position.z);

        // プレハブのスケール変更
        newSlime.transform.localScale = transform.localScale * childScaleFactor;

        // 生成されたスライムの分裂処理を再有効化
        var newSlimeController = newSlime.GetComponent<SlimeController>();
        if (newSlimeController != null)
        {
            newSlimeController.canSplit = true; // 子スライムが再度分裂可能に
        }
    }

    // 跳ねるアニメーション
    private void BounceAnimation()
    {

        // Jumps from the current local position back to the same spot, reaching height
        // bounceForceY in one jump over bounceDuration seconds.
        transform.DOLocalJump(transform.localPosition, bounceForceY, 1, bounceDuration, false)
            .OnComplete(OnBounceComplete);
    }

    // 跳ねるアニメーション完了時に呼ばれる
    private void OnBounceComplete()
    {
        currentBounceCount++; // 跳ねた回数をカウント

        // The first jump always happens, so a bounceCount of 0 or 1 gives one jump and a
        // bounceCount of 2 gives two.
        if (currentBounceCount < bounceCount)
        {
            BounceAnimation(); // 指定回数に満たない場合はもう一度跳ねる
        }
    }
}
