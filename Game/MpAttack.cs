using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// MP消費による攻撃を管理するクラス
/// </summary>
public class MpAttack : MonoBehaviour
{
    /// <summary>
    /// MPマネージャーオブジェクト
    /// </summary>
    GameObject MpManager;

    /// <summary>
    /// MPマネージャーの名前
    /// </summary>
    public string GaugeName = "MpManager01";

    /// <summary>
    /// 1回の攻撃で消費するMP量
    /// </summary>
    public float consumptionMP;

    /// <summary>
    /// 現在のMP量
    /// </summary>
    private float MP;

    /// <summary>
    /// MP不足時に発行するイベント
    /// </summary>
    public UnityEvent FailedEvent;

    /// <summary>
    /// MP充足時に発行するイベント
    /// </summary>
    public UnityEvent SuccessEvent;

    /// <summary>
    /// 攻撃発射時に発行するイベント
    /// </summary>
    public UnityEvent ShotEvent;

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        // The MpManager object is looked up by name once; renaming it or loading it later leaves
        // this null.
        MpManager = GameObject.Find(GaugeName);
    }

    /// <summary>
    /// MP消費処理
    /// </summary>
    public void MPconsumption()
    {
        float remainingMp = MpManager.GetComponent<MpManager>().Mp - consumptionMP;
        MP = remainingMp;
        // A small tolerance below zero: MP 5 with a cost of 5.05 gives -0.05, so the attack still
        // goes through.
        if (remainingMp <= -0.1f)
        {
            FailedEvent.Invoke();
        }
        else
        {
            // MP is subtracted only on success; a failed attempt leaves the gauge unchanged.
            MpManager.GetComponent<MpManager>().Mp = remainingMp;
            ShotEvent.Invoke();
        }
    }

    /// <summary>
    /// MP量チェック処理
    /// </summary>
    public void CheckMP()
    {
        float remainingMp = MpManager.GetComponent<MpManager>().Mp - consumptionMP;
        if (remainingMp <= -0.1f)
        {
            FailedEvent.Invoke();
            MP = 0f;
        }
        else
        {
            SuccessEvent.Invoke();
            MP = remainingMp;
        }
    }
}
