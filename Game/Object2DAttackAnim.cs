/*
 * Plays short scripted swing motions on a child image by tweening its local position and rotation
 * away from a rest pose and back. Start records that rest pose once, and each attack builds a
 * fresh DOTween sequence that returns to it. TriggerRandomAttack picks one of seven patterns
 * without repeating the previous pick and passes it to TriggerAttack. TriggerAttack stops any
 * running sequence before building the next one. Durations shrink as speedMultiplier grows, and
 * move and angle sizes come from the public base amounts.
 */
using DG.Tweening;
using UnityEngine;

public class Object2DAttackAnim : MonoBehaviour
{
    /// <summary>
    /// 対象のオブジェクト (キャラクターの内部に配置された画像)
    /// </summary>
    public GameObject targetObject;
    [Header("General Settings")]
    public float returnDuration = 0.18f;
    /// <summary>
    /// Degrees; patterns 0 to 2 use fractions of it on Z, and patterns 5 and 6 use all of it on Y.
    /// </summary>
    public float baseRotationAmount = 60f;
    /// <summary>
    /// Local units; only patterns 0 to 2 read it, while the spin and turn patterns use fixed
    /// offsets.
    /// </summary>
    public float baseMoveAmount = 0.4f;
    /// <summary>
    /// Starts at -1, which no pattern index equals, so the first random pick is accepted at once.
    /// Only TriggerRandomAttack updates it.
    /// </summary>
    private int lastAttackIndex = -1;
    /// <summary>
    /// アニメーションの倍速 (1 が等倍)。1.5倍速 = 1.5
    /// </summary>
    public float speedMultiplier = 1f;

    private Vector3 basePosition;
    private Quaternion baseRotation;
    private Sequence currentSequence;

    /// <summary>
    /// The rest pose is read only here; if targetObject is assigned later, basePosition and
    /// baseRotation keep their default struct values.
    /// </summary>
    void Start()
    {
        if (targetObject != null)
        {
            basePosition = targetObject.transform.localPosition;
            baseRotation = targetObject.transform.localRotation;
        }
    }

    public void TriggerRandomAttack()
    {
        int randomAttack;
        do
        {
            // Random.Range with int arguments excludes the upper bound, so this yields 0 through
            // 6. The loop re-rolls while the pick equals the last one, which leaves the other six
            // equally likely.
            randomAttack = Random.Range(0, 7); // 0から6まで (7パターン)
        } while (randomAttack == lastAttackIndex);

        lastAttackIndex = randomAttack;
        TriggerAttack(randomAttack);
    }

    public void TriggerAttack(int attackIndex)
    {
        if (targetObject == null) return;

        if (currentSequence != null && currentSequence.IsActive())
        {
            // Kill(true) completes the old sequence before removing it, so the image jumps to that
            // sequence's end values instead of freezing mid-swing. The two short tweens then pull
            // it toward the rest pose.
            currentSequence.Kill(true);
            targetObject.transform.DOLocalMove(basePosition, 0.1f);
            targetObject.transform.DOLocalRotateQuaternion(baseRotation, 0.1f);
        }

        // Durations below are divided by speedMultiplier, so a value of 1.5 plays each step 1.5
        // times faster.
        currentSequence = DOTween.Sequence();

        // An index outside 0 to 6 matches no case, so an empty sequence is played and nothing
        // moves. For case 0 with the defaults, the offset is (-0.08, 0.4, 0) and the Z angle is
        // -30 degrees. The target is reached in 0.22 s and left in 0.3 s, 0.52 s in total, or
        // about 0.35 s at speedMultiplier 1.5.
        switch (attackIndex)
        {
            case 0: // スライスガード
                Vector3 guardPos0 = basePosition + new Vector3(-baseMoveAmount * 0.2f, baseMoveAmount, 0);
                // These angles are absolute local rotations, not offsets from baseRotation, so any
                // rest tilt is replaced during the swing and comes back only on the return step.
                Quaternion guardRot0 = Quaternion.Euler(0, 0, -baseRotationAmount * 0.5f);
                currentSequence.Append(targetObject.transform.DOLocalMove(guardPos0, 0.22f / speedMultiplier).SetEase(Ease.InCubic));
                currentSequence.Join(targetObject.transform.DOLocalRotateQuaternion(guardRot0, 0.22f / speedMultiplier).SetEase(Ease.InCubic));
                currentSequence.Append(targetObject.transform.DOLocalMove(basePosition, 0.3f / speedMultiplier).SetEase(Ease.OutBack));
                currentSequence.Join(targetObject.transform.DOLocalRotateQuaternion(baseRotation, 0.3f / speedMultiplier).SetEase(Ease.OutBack));
                break;

            case 1: // スライスガード逆
                // Mirror of case 0: it drops by baseMoveAmount instead of rising, tilts the other
                // way and shifts slightly further sideways.
                Vector3 guardPos1 = basePosition + new Vector3(-baseMoveAmount * 0.25f, -baseMoveAmount, 0);
                Quaternion guardRot1 = Quaternion.Euler(0, 0, baseRotationAmount * 0.5f);
                currentSequence.Append(targetObject.transform.DOLocalMove(guardPos1, 0.22f / speedMultiplier).SetEase(Ease.InCubic));
                currentSequence.Join(targetObject.transform.DOLocalRotateQuaternion(guardRot1, 0.22f / speedMultiplier).SetEase(Ease.InCubic));
                currentSequence.Append(targetObject.transform.DOLocalMove(basePosition, 0.3f / speedMultiplier).SetEase(Ease.OutBack));
                currentSequence.Join(targetObject.transform.DOLocalRotateQuaternion(baseRotation, 0.3f / speedMultiplier).SetEase(Ease.OutBack));
                break;

            case 2: // 逆袈裟斬り
                // With the defaults this is an offset of (-0.14, 0.56, 0) and -48 degrees; OutBack
                // overshoots the target slightly before settling.
                Vector3 guardPos2 = basePosition + new Vector3(-baseMoveAmount * 0.35f, baseMoveAmount * 1.4f, 0);
                Quaternion guardRot2 = Quaternion.Euler(0, 0, -baseRotationAmount * 0.8f);
                currentSequence.Append(targetObject.transform.DOLocalMove(guardPos2, 0.32f / speedMultiplier).SetEase(Ease.OutBack));
                currentSequence.Join(targetObject.transform.DOLocalRotateQuaternion(guardRot2, 0.32f / speedMultiplier).SetEase(Ease.OutBack));
                currentSequence.Append(targetObject.transform.DOLocalMove(basePosition, returnDuration / speedMultiplier).SetEase(Ease.InSine));
                currentSequence.Join(targetObject.transform.DOLocalRotateQuaternion(baseRotation, returnDuration / speedMultiplier).SetEase(Ease.InSine));
                break;

            case 3: // 左縦回転斬り
                // A fixed sideways offset that does not depend on baseMoveAmount.
                Vector3 guardPos3 = basePosition + new Vector3(-0.4f, 0f, 0);
                // 溜め
                currentSequence.Append(targetObject.transform.DOLocalRotate(new Vector3(0, -30f, 0), 0.2f / speedMultiplier, RotateMode.Fast).SetEase(Ease.OutQuad));
                // 回転斬り
                currentSequence.Append(targetObject.transform.DOLocalRotate(new Vector3(0, 360f, 0), 0.4f / speedMultiplier, RotateMode.FastBeyond360).SetEase(Ease.InCubic));
                // FastBeyond360 on the previous step lets the Y angle run a full turn rather than
                // the shortest path to 360. This move is joined to that step, so it shares its 0.4
                // s and the image slides left while spinning.
                currentSequence.Join(targetObject.transform.DOLocalMove(guardPos3, 0.4f / speedMultiplier).SetEase(Ease.OutCubic));
                // 戻る
                currentSequence.Append(targetObject.transform.DOLocalMove(basePosition, returnDuration / speedMultiplier).SetEase(Ease.OutSine));
                // Ends on baseRotation as a quaternion, which settles the full Euler spin left by
                // the previous step.
                currentSequence.Join(targetObject.transform.DOLocalRotateQuaternion(baseRotation, returnDuration / speedMultiplier).SetEase(Ease.OutSine));
                break;

            case 4: // 右縦回転斬り
                // Same as case 3, with the wind-up and spin directions on Y reversed.
                Vector3 guardPos4 = basePosition + new Vector3(-0.4f, 0f, 0);
                // 溜め
                currentSequence.Append(targetObject.transform.DOLocalRotate(new Vector3(0, 30f, 0), 0.2f / speedMultiplier, RotateMode.Fast).SetEase(Ease.OutQuad));
                // 回転斬り
                currentSequence.Append(targetObject.transform.DOLocalRotate(new Vector3(0, -360f, 0), 0.4f / speedMultiplier, RotateMode.FastBeyond360).SetEase(Ease.InCubic));
                currentSequence.Join(targetObject.transform.DOLocalMove(guardPos4, 0.4f / speedMultiplier).SetEase(Ease.OutCubic));
                // 戻る
                currentSequence.Append(targetObject.transform.DOLocalMove(basePosition, returnDuration / speedMultiplier).SetEase(Ease.OutSine));
                currentSequence.Join(targetObject.transform.DOLocalRotateQuaternion(baseRotation, returnDuration / speedMultiplier).SetEase(Ease.OutSine));
                break;

            case 5: // 左水平振り向き
                Vector3 guardPos5 = basePosition + new Vector3(-0.15f, 0f, 0);
                // Turns about Y by the full baseRotationAmount, 60 degrees by default, while
                // shifting 0.15 units left, then returns over returnDuration.
                Quaternion rotYAngular = Quaternion.Euler(0, -baseRotationAmount, 0f);
                currentSequence.Append(targetObject.transform.DOLocalRotateQuaternion(rotYAngular, 0.2f / speedMultiplier).SetEase(Ease.OutQuad));
                currentSequence.Join(targetObject.transform.DOLocalMove(guardPos5, 0.2f / speedMultiplier).SetEase(Ease.OutQuad));
                currentSequence.Append(targetObject.transform.DOLocalMove(basePosition, returnDuration / speedMultiplier).SetEase(Ease.InSine));
                currentSequence.Join(targetObject.transform.DOLocalRotateQuaternion(baseRotation, returnDuration / speedMultiplier).SetEase(Ease.InSine));
                break;

            case 6: // 右水平振り向き
                Vector3 guardPos6 = basePosition + new Vector3(-0.15f, 0f, 0);
                // Mirror of case 5, using a positive Y angle.
                Quaternion rotYAngular2 = Quaternion.Euler(0, baseRotationAmount, 0f);
                currentSequence.Append(targetObject.transform.DOLocalRotateQuaternion(rotYAngular2, 0.2f / speedMultiplier).SetEase(Ease.OutQuad));
                currentSequence.Join(targetObject.transform.DOLocalMove(guardPos6, 0.2f / speedMultiplier).SetEase(Ease.OutQuad));
                currentSequence.Append(targetObject.transform.DOLocalMove(basePosition, returnDuration / speedMultiplier).SetEase(Ease.InSine));
                currentSequence.Join(targetObject.transform.DOLocalRotateQuaternion(baseRotation, returnDuration / speedMultiplier).SetEase(Ease.InSine));
                break;
        }
        // currentSequence keeps this sequence, so the next trigger can find it and kill it.
        currentSequence.Play();
    }
}
