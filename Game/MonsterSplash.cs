/*
 * Watches this object's height each frame. When it crosses triggerYCoordinate in either direction,
 * it fires SplashEvent, spawns splashPrefab on that plane, and then waits cooldownTime before
 * another splash can happen.
 */
using UnityEngine;
using UnityEngine.Events;

public class MonsterSplash : MonoBehaviour
{
    //エフェクトのおびきよせ
    public GameObject splashPrefab; // スプラッシュエフェクトのプレファブ
    public float triggerYCoordinate; // スプラッシュを発生させるy座標
    public float cooldownTime = 5f;

    private float lastYPosition;
    private bool canSplash = true;

    public UnityEvent SplashEvent;//エフェクト出してから行う処理


    void Start()
    {
        lastYPosition = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        float currentYPosition = transform.position.y;

        // スプラッシュを発生させる条件
        if (canSplash && ((lastYPosition > triggerYCoordinate && currentYPosition <= triggerYCoordinate) ||
                         (lastYPosition < triggerYCoordinate && currentYPosition >= triggerYCoordinate)))
        {
            StartCoroutine(TriggerSplash());
        }

        lastYPosition = currentYPosition;
    }

    private System.Collections.IEnumerator TriggerSplash()
    {
        
        SplashEvent.Invoke();
        canSplash = false;//もっと待つ必要があるならここでfalseにするんじゃないよ

        Vector3 splashPosition = new Vector3(transform.position.x, triggerYCoordinate, transform.position.z);

        // スプラッシュエフェクトを生成
        Instantiate(splashPrefab, splashPosition, Quaternion.identity);

        // クールタイムを待機
        yield return new WaitForSeconds(cooldownTime);
        canSplash = true;
    }
}
