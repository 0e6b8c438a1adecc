/*
 * Spawns stakes one by one at the positions of randomly picked tagged objects. If at least two
 * stakes exist, it then runs an electricity object back and forth along them for loopCount round
 * trips, and afterwards shrinks and destroys everything. Enabling starts the spawn coroutine,
 * which hands off to the electricity coroutine; disabling stops both and clears the stakes and the
 * electricity. summonedStakes is the shared order of stops: the electricity appears at index 0 and
 * the walk follows list order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;

public class StakeSummoner : MonoBehaviour
{
    [SerializeField] [Tag] private string targetTag = "Player"; // 追尾をするタグのデフォルト値を"Player"に設定


    public GameObject stakePrefab; // ペグのプレハブ
    public GameObject electricityPrefab; // 電気のプレハブ
    public float summonInterval = 1.0f; // ペグがスポーンする間隔
    public float electricitySpeed = 5.0f; // 電気が移動する速度
    public int minStakes = 2; // ペグの最小数
    public int maxStakes = 4; // ペグの最大数
    public int loopCount=3;
    public UnityEvent onStakeSummoned;      // ペグが召喚された時に発動
    public UnityEvent onElectricitySummoned; // 電気が召喚された時に発動
    public UnityEvent onLoopsCompleted;      // ペグの電気行き来が終了した時に発動

    private GameObject electricity;
    private Coroutine summonRoutine;
    private Coroutine activateElectricityRoutine;
    private List<GameObject> summonedStakes = new List<GameObject>();

    void OnEnable()
    {
        // スポーンルーチンを開始
        summonRoutine = StartCoroutine(SummonStakes());
    }

    void OnDisable()
    {
        // コルーチンを停止
        if (summonRoutine != null)
        {
            StopCoroutine(summonRoutine);
            summonRoutine = null;
        }
        if (activateElectricityRoutine != null)
        {
            StopCoroutine(activateElectricityRoutine);
            activateElectricityRoutine = null;
        }

        // ペグと電気を削除してリストをクリア
        ClearAllStakesAndElectricity();
    }

    IEnumerator SummonStakes()
    {
        // ランダムなペグ数を決定
        int stakeCount = Random.Range(minStakes, maxStakes + 1);

        for (int i = 0; i < stakeCount; i++)
        {
            // ランダムにターゲットを選定
            GameObject target = GetRandomTarget();
            if (target != null)
            {
                // ペグをスポーン
                Vector3 stakePosition = target.transform.position;
                GameObject stake = Instantiate(stakePrefab, stakePosition, Quaternion.identity);
                summonedStakes.Add(stake);
                onStakeSummoned.Invoke(); // ペグ召喚イベント発火
            }

            // 次のスポーンまで待機
            yield return new WaitForSeconds(summonInterval);
        }

        // 最終ペグスポーン後、電気を再生
        if (summonedStakes.Count > 1)
        {
            // With a single stake there is nowhere to travel, so the electricity phase and
            // onLoopsCompleted are skipped. The stake stays until the component is disabled.
            activateElectricityRoutine=StartCoroutine(ActivateElectricity());
        }
    }

    GameObject GetRandomTarget()
    {
        // The search runs fresh for every stake, so targets that move or appear between spawns are
        // picked up.
        GameObject[] targets = GameObject.FindGameObjectsWithTag(targetTag);
        if (targets.Length == 0) return null; // ターゲットが見つからない場合

        int randomIndex = Random.Range(0, targets.Length);
        return targets[randomIndex];
    }

    IEnumerator ActivateElectricity()
    {
        // 電気を1番目のペグの位置に設置
        electricity = Instantiate(electricityPrefab, summonedStakes[0].transform.position, Quaternion.identity);
        onElectricitySummoned.Invoke(); // 電気召喚イベント発火

        // Each loop walks forward to the last stake and back to the first without repeating the
        // end stake: with three stakes it visits 0, 1, 2, 1, 0. The first move goes to stake 0,
        // where the electricity already sits.
        for (int currentLoop = 0; currentLoop < loopCount; currentLoop++)
        {
            for (int i = 0; i < summonedStakes.Count; i++)
            {
                yield return MoveElectricityTo(summonedStakes[i].transform.position);
            }

            for (int i = summonedStakes.Count - 2; i >= 0; i--)
            {
                yield return MoveElectricityTo(summonedStakes[i].transform.position);
            }
        }

        // 全てのループ終了時、イベントを発火
        onLoopsCompleted.Invoke();

        // 最終行程終了後の処理
        ClearAllStakesAndElectricity();
    }

    IEnumerator MoveElectricityTo(Vector3 targetPosition)
    {
        float journeyLength = Vector3.Distance(electricity.transform.position, targetPosition);
        // Duration is distance divided by speed, which keeps the speed constant: 10 units at speed
        // 5 takes 2 seconds.
        float duration = journeyLength / electricitySpeed;

        // 電気の進行方向に回転
        Vector3 direction = (targetPosition - electricity.transform.position).normalized;
        Quaternion targetRotation = Quaternion.LookRotation(direction);
        electricity.transform.DORotateQuaternion(targetRotation, 0.1f); // DoTweenで滑らかに回転

        // DoTweenによる移動アニメーション
        electricity.transform.DOMove(targetPosition, duration).SetEase(Ease.Linear);

        // The wait matches the tween length, so the caller's yield resumes only after the move and
        // the stops stay in sequence.
        yield return new WaitForSeconds(duration);
    }

    private void ClearAllStakesAndElectricity()
    {
        foreach (GameObject stake in summonedStakes)
        {
            AnimateAndDestroy(stake);
        }
        // Clearing the list at once lets the next enable start empty while the destroy tweens
        // finish on their own.
        summonedStakes.Clear();

        if (electricity != null)
        {
            AnimateAndDestroy(electricity);
        }
    }

    private void AnimateAndDestroy(GameObject obj)
    {
        // Swells the object to 1.5 times its current scale in 0.2 s, shrinks it to zero in 0.1 s,
        // then destroys it.
        obj.transform.DOScale(obj.transform.localScale * 1.5f, 0.2f).OnComplete(() =>
        {
            obj.transform.DOScale(Vector3.zero, 0.1f).OnComplete(() =>
            {
                Destroy(obj);
            });
        });
    }
}
