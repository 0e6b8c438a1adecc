using UnityEngine;
using UnityEngine.UI;
using MoreMountains.TopDownEngine;

/// <summary>
/// ボリューム調整用のコントローラー
/// </summary>
public class VolumeController : MonoBehaviour
{
    /// <summary>
    /// ボリュームの種類
    /// </summary>
    public enum VolumeType
    {
        MASTER,// マスターボリューム
        BGM,// 音楽ボリューム
        SE,// 効果音ボリューム
    }

    /// <summary>
    /// ボリュームの種類
    /// </summary>
    [SerializeField] private VolumeType volumeType;

    // スライダーコンポーネント
    private Slider slider;

    // サウンドマネージャー
    private SoundManager soundManager;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        // Both lookups happen in Start, so a call to OnValueChanged before the first frame sees
        // null fields.
        slider = GetComponent<Slider>();
        soundManager = FindObjectOfType<SoundManager>(); // シーン内の SoundManager を取得
    }

    /// <summary>
    /// ボリュームの値が変更された時に呼び出される
    /// </summary>
    public void OnValueChanged()
    {
        // Every volume type only breaks, so a slider change currently changes no volume.
        switch (volumeType)
        {
            case VolumeType.MASTER:
                break;

            case VolumeType.BGM:
                break;

            case VolumeType.SE:
                break;
        }
    }
}
