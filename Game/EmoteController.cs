/*
 * Shows one of three emote objects at a time with a DOTween pop-in, a fixed hold and a pop-out,
 * and lets a higher-priority request interrupt a lower one. TryShowEmote checks the request
 * against the shared currentEmote and currentPriority fields. It then either starts PlayEmote
 * directly or starts SwitchEmote, which first hides the visible emote and then hands over to
 * PlayEmote. currentEmoteRoutine holds the routine that the next interruption must stop, and
 * PlayEmote clears all three fields once it finishes.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class EmoteController : MonoBehaviour
{
    public GameObject emote1;
    public GameObject emote2;
    public GameObject emote3;

    public Ease showEase = Ease.OutBack; // ポップで勢いのあるアニメ
    public Ease hideEase = Ease.InBack;   // 小さくなりながら消える

    private Coroutine currentEmoteRoutine;
    private GameObject currentEmote;

    /// <summary>
    /// -1 means nothing is showing, so any priority of 0 or higher passes the check against it.
    /// </summary>
    private int currentPriority = -1;
    private float emoteDuration = 3f;

    public void ShowEmote1() => TryShowEmote(emote1, priority: 0);
    public void ShowEmote2() => TryShowEmote(emote2, priority: 2);
    public void ShowEmote3() => TryShowEmote(emote3, priority: 1);

    private void TryShowEmote(GameObject emote, int priority)
    {
        // Equal priority is refused as well: while emote3 (priority 1) is up, ShowEmote3 and
        // ShowEmote1 do nothing, and only ShowEmote2 (priority 2) can replace it.
        if (currentEmote != null && priority <= currentPriority)
        {
            return;
        }

        if (currentEmoteRoutine != null)
        {
            StopCoroutine(currentEmoteRoutine);
            // The switch is tracked too, so a later request stops it; SwitchEmote hands the handle
            // on to PlayEmote once the old emote has hidden. Its priority is claimed now, so a
            // request during the hide is compared against it.
            currentPriority = priority;
            currentEmoteRoutine = StartCoroutine(SwitchEmote(emote, priority));
        }
        else
        {
            currentEmoteRoutine = StartCoroutine(PlayEmote(emote, priority));
        }
    }

    private IEnumerator SwitchEmote(GameObject newEmote, int newPriority)
    {
        if (currentEmote != null)
        {
            yield return HideEmote(currentEmote);
            currentEmote.SetActive(false);
        }

        currentEmoteRoutine = StartCoroutine(PlayEmote(newEmote, newPriority));
    }

    private IEnumerator PlayEmote(GameObject emote, int priority)
    {
        currentEmote = emote;
        currentPriority = priority;

        emote.SetActive(true);
        // Starting from zero scale gives the OutBack tween its full growth, from 0 to 1 over 0.5
        // s.
        emote.transform.localScale = Vector3.zero;

        // Pop In
        Tween inTween = emote.transform.DOScale(Vector3.one, 0.5f).SetEase(showEase);
        yield return inTween.WaitForCompletion();

        // 表示時間
        yield return new WaitForSeconds(emoteDuration);

        // Pop Out
        yield return HideEmote(emote);
        emote.SetActive(false);

        currentEmote = null;
        currentPriority = -1;
        currentEmoteRoutine = null;
    }

    private IEnumerator HideEmote(GameObject emote)
    {
        Tween outTween = emote.transform.DOScale(Vector3.zero, 0.5f).SetEase(hideEase);
        yield return outTween.WaitForCompletion();
    }
}
