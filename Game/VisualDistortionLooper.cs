/*
 * Drives two URP post-processing overrides on a Volume while the component is enabled. The lens
 * distortion intensity swings between -0.5 and 0.5, and the hue shift swings between -100 and 100,
 * each at its own speed. Start finds both overrides in the profile and zeroes them, OnEnable
 * resets the direction flags, and OnDisable clears both values at once. Update writes the tracked
 * values to the profile every frame, but does nothing if either override is missing.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// 放射状のカメラ歪み（Lens Distortion）と
/// 色相変化（Color Adjustments）をループして制御するスクリプト。
/// このスクリプトを含むオブジェクトの有効化/無効化（OnEnable/OnDisable）で
/// 切り替えて利用します。
/// </summary>
public class VisualDistortionLooper : MonoBehaviour
{
    [Header("Volume Profile")]
    public Volume volume;

    /// <summary>
    /// Set in Start from the volume's profile; stays null if the profile lacks that override.
    /// </summary>
    private LensDistortion lensDistortion;
    private ColorAdjustments colorAdjustments;

    [Header("Settings")]
    public float lensSpeed = 1.0f; // 歪みの変化速度
    public float hueSpeed = 50f;   // 1秒あたりの色相変化量

    // 内部用
    private float lensIntensity;
    private float hueShift;
    private bool isActive = false;
    /// <summary>
    /// Marks the first ramp from 0 up to 0.5 after enabling. With lensSpeed 1 that ramp takes 0.5
    /// s, and each later full swing takes 1 s.
    /// </summary>
    private bool firstUp = true;  // ★OnEnable直後の最初の往復を判定するフラグ
    private bool lensGoingUp = true;
    private bool hueGoingUp = true;

    void Start()
    {
        // ボリュームプロファイルから対象エフェクトを取得・初期化
        if (volume.profile.TryGet(out lensDistortion))
        {
            // overrideState must be true, or the value set here does not replace the profile's own
            // setting.
            lensDistortion.intensity.overrideState = true;
            lensDistortion.intensity.value = 0f;
        }

        if (volume.profile.TryGet(out colorAdjustments))
        {
            colorAdjustments.hueShift.overrideState = true;
            colorAdjustments.hueShift.value = 0f;
        }
    }

    void OnEnable()
    {
        // lensIntensity and hueShift are not reset here, because OnDisable already set them to
        // zero.
        isActive = true;
        firstUp = true; // ★再度有効化された際もリセットしておく
        lensGoingUp = true;
        hueGoingUp = true;
    }

    void OnDisable()
    {
        isActive = false;
        // Update no longer runs once disabled, so the effects go back to zero here, at once.
        lensIntensity = 0f;
        hueShift = 0f;
        if (lensDistortion != null) lensDistortion.intensity.value = 0f;
        if (colorAdjustments != null) colorAdjustments.hueShift.value = 0f;
    }

    void Update()
    {
        if (lensDistortion == null || colorAdjustments == null) return;

        // 有効時: ループ処理
        if (isActive)
        {
            // Lens Distortion (放射状の歪み)
            if (firstUp)
            {
                // ★最初の一回は 0.5 へ向かう特別な動作
                lensIntensity = Mathf.MoveTowards(lensIntensity, 0.5f, Time.deltaTime * lensSpeed);

                // MoveTowards lands exactly on the target once it is within one step, so
                // Approximately catches the arrival frame and the direction flips.
                if (Mathf.Approximately(lensIntensity, 0.5f))
                {
                    firstUp = false;      // 以降のループ監視へ移行
                    lensGoingUp = false;  // 次は 0.5 から -0.5 へ向かう
                }
            }
            else
            {
                // ★通常のループ処理 (-0.5f ～ 0.5f)
                float targetLens_loop = lensGoingUp ? 0.5f : -0.5f;
                lensIntensity = Mathf.MoveTowards(lensIntensity, targetLens_loop, Time.deltaTime * lensSpeed);

                if (Mathf.Approximately(lensIntensity, targetLens_loop))
                {
                    lensGoingUp = !lensGoingUp;
                }
            }

            // Color Adjustments (Hue Shift: 虹色変化)
            float targetHue = hueGoingUp ? 100f : -100f;
            // With the default hueSpeed of 50, going from 0 to 100 takes 2 s, and each swing from
            // 100 to -100 takes 4 s.
            hueShift = Mathf.MoveTowards(hueShift, targetHue, Time.deltaTime * hueSpeed);

            if (Mathf.Approximately(hueShift, targetHue))
            {
                hueGoingUp = !hueGoingUp;
            }
        }
        // 無効時: スムーズに0へ戻る
        else
        {
            // Eases both values toward 0 at the same per-second rates and resets the flags, so the
            // next enable starts with the first ramp.
            lensIntensity = Mathf.MoveTowards(lensIntensity, 0f, Time.deltaTime * lensSpeed);
            hueShift = Mathf.MoveTowards(hueShift, 0f, Time.deltaTime * hueSpeed);

            // 再度有効化したとき最初から開始できるように初期化
            firstUp = true;
            lensGoingUp = true;
            hueGoingUp = true;
        }

        // ボリュームに値を適用
        lensDistortion.intensity.value = lensIntensity;
        // Both values are written every frame, which is what makes the profile follow them.
        colorAdjustments.hueShift.value = hueShift;
    }
}
