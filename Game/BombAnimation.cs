/*
 * Plays a warning before an explosion when StartAnimation is called. Every listed renderer flashes
 * between blinkMaterial and its saved material while the transform pulses between scaleMin and
 * scaleMax. When the pulse sequence ends, it raises explosionEvent and calls ResetToInitialState.
 * Start must have run first, because it records the scale and materials that the blink and the
 * reset restore. All tweens use this component as their DOTween target, so the single
 * DOTween.Kill(this) in the reset stops the endless blinks and the pulse together.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class BombAnimation : MonoBehaviour
{
    [Header("Animation Settings")]
    public Vector3 scaleMin = new Vector3(0.8f, 0.8f, 0.8f);
    public Vector3 scaleMax = new Vector3(1.2f, 1.2f, 1.2f);
    public float blinkDuration = 0.1f;
    public float scaleDuration = 0.5f;
    public int scaleLoops = 3; // スケールアニメーションのループ回数

    [Header("Renderer Settings")]
    public SkinnedMeshRenderer[] skinnedMeshRenderers; // SkinnedMeshRenderer用
    public MeshRenderer[] meshRenderers; // MeshRenderer用
    public Material blinkMaterial;

    [Header("Explosion Settings")]
    public UnityEvent explosionEvent;

    private Material[] originalMaterialsSkinned; // SkinnedMeshRenderer用の元マテリアル
    private Material[] originalMaterialsMesh; // MeshRenderer用の元マテリアル
    private Vector3 initialScale; // 初期スケールを保存
    private bool isAnimating; // アニメーションが進行中かどうか

    private void Start()
    {
        // 初期スケールを記録
        initialScale = transform.localScale;

        SaveOriginalMaterials();
    }

    private void SaveOriginalMaterials()
    {
        // 元マテリアルを保存
        originalMaterialsSkinned = new Material[skinnedMeshRenderers.Length];
        // Entries line up with the renderer arrays by index, and only each renderer's first
        // material is kept.
        originalMaterialsMesh = new Material[meshRenderers.Length];

        for (int i = 0; i < skinnedMeshRenderers.Length; i++)
        {
            originalMaterialsSkinned[i] = skinnedMeshRenderers[i].material;
        }

        for (int i = 0; i < meshRenderers.Length; i++)
        {
            originalMaterialsMesh[i] = meshRenderers[i].material;
        }
    }

    public void StartAnimation()
    {
        // Calls made while an animation is running are ignored until ResetToInitialState clears
        // the flag.
        if (isAnimating) return;

        isAnimating = true;
        StartBlinkingEffect();
        StartScaleAnimation();
    }

    private void StartBlinkingEffect()
    {
        // SkinnedMeshRendererに対する点滅処理
        foreach (SkinnedMeshRenderer renderer in skinnedMeshRenderers)
        {
            // Each renderer gets its own endless sequence; one blink cycle lasts twice
            // blinkDuration, 0.2 seconds with the defaults.
            Sequence blinkSequence = DOTween.Sequence().SetTarget(this);
            blinkSequence
                .AppendCallback(() => renderer.material = blinkMaterial)
                .AppendInterval(blinkDuration)
                .AppendCallback(() => renderer.material = originalMaterialsSkinned[System.Array.IndexOf(skinnedMeshRenderers, renderer)])
                .AppendInterval(blinkDuration)
                .SetLoops(-1); // 無限ループ
        }

        // MeshRendererに対する点滅処理
        foreach (MeshRenderer renderer in meshRenderers)
        {
            Sequence blinkSequence = DOTween.Sequence().SetTarget(this);
            blinkSequence
                .AppendCallback(() => renderer.material = blinkMaterial)
                .AppendInterval(blinkDuration)
                .AppendCallback(() => renderer.material = originalMaterialsMesh[System.Array.IndexOf(meshRenderers, renderer)])
                .AppendInterval(blinkDuration)
                .SetLoops(-1); // 無限ループ
        }
    }

    private void StartScaleAnimation()
    {
        Sequence scaleSequence = DOTween.Sequence().SetTarget(this);
        for (int i = 0; i < scaleLoops; i++) // 指定回数ループ
        {
            scaleSequence
                .Append(transform.DOScale(scaleMin, scaleDuration))
                .Append(transform.DOScale(scaleMax, scaleDuration));
        }

        // When scaleLoops is at least 1, the loop already ends at scaleMax, so this tween holds
        // that size for scaleDuration before the explosion; with the defaults the whole sequence
        // lasts (2 × 3 + 1) × 0.5 = 3.5 seconds.
        scaleSequence.Append(transform.DOScale(scaleMax, scaleDuration)).OnComplete(() =>
        {
            explosionEvent.Invoke(); // 爆発イベントを呼び出し
            ResetToInitialState(); // 初期状態にリセット
        });
    }

    /// <summary>
    /// Public, so it can also cancel a running warning; killing the tweens does not complete them,
    /// so explosionEvent is not raised in that case.
    /// </summary>
    public void ResetToInitialState()
    {
        // アニメーションを停止
        DOTween.Kill(this);

        // 初期スケールに戻す
        transform.localScale = initialScale;

        // マテリアルを元に戻す
        RestoreOriginalMaterials();

        isAnimating = false;
    }

    private void RestoreOriginalMaterials()
    {
        // SkinnedMeshRendererのマテリアルを戻す
        for (int i = 0; i < skinnedMeshRenderers.Length; i++)
        {
            skinnedMeshRenderers[i].material = originalMaterialsSkinned[i];
        }

        // MeshRendererのマテリアルを戻す
        for (int i = 0; i < meshRenderers.Length; i++)
        {
            meshRenderers[i].material = originalMaterialsMesh[i];
        }
    }
}
