using UnityEngine;

/// <summary>
/// Slime that clones itself at 0.75 scale when it is large enough and asks the manager for more
/// slimes.
/// </summary>
public class SlimeControllerV2 : MonoBehaviour
{
    private SlimeManager slimeManager;
    public float maxSizeForSplit;
    private float splitCooldown = 1f; // 分裂クールダウン
    private bool hasInitialized = false; // 初期化フラグ
    private float lastSplitTime = float.NegativeInfinity; // 最後に分裂した時間を記録

    public void Start()
    {
        float initialSize = transform.localScale.x;
        // Runs after the manager's InitializeSplitSettings, so the manager reference set there is
        // passed again here unchanged.
        InitializeSplitSettings(slimeManager, initialSize);
    }

    // スライムの分裂条件を確認するメソッド
    public void Split()
    {
        // Splits only at or above maxSizeForSplit, which is never assigned in the code shown, and
        // at most once per splitCooldown seconds.
        if (transform.localScale.x >= maxSizeForSplit && Time.time - lastSplitTime >= splitCooldown)
        {
            // 2つのスライムを生成して、他の場所に分散させる
            GameObject newSlime1 = Instantiate(gameObject, transform.position + Vector3.right * 2f, Quaternion.identity);
            GameObject newSlime2 = Instantiate(gameObject, transform.position - Vector3.right * 2f, Quaternion.identity);

            // スライムのサイズを調整（0.75倍）
            Vector3 newSlimeScale = transform.localScale * 0.75f;
            newSlime1.transform.localScale = newSlimeScale;
            newSlime2.transform.localScale = newSlimeScale;


            // SlimeManagerにスライムを追加生成させる
            if (slimeManager != null)
            {
                // Each split adds two manager slimes on top of the two clones, so four slimes
                // appear.
                slimeManager.SpawnSlime(); // 1匹目を生成
                slimeManager.SpawnSlime(); // 2匹目を生成
            }

            lastSplitTime = Time.time; // 最後に分裂した時間を記録
        }
    }

    // 初期化処理（SlimeManagerから必要な設定を受け取る）
    public void InitializeSplitSettings(SlimeManager manager, float initialSize)
    {

        slimeManager = manager;
        hasInitialized = true; // 初期化が完了したフラグを設定
    }
}
