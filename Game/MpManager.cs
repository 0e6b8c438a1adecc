/*
 * Holds an Mp value with a minimum and a maximum, plus five events that other components trigger
 * by key or directly; Mp is clamped into range only when CorrectAmount is called.
 */
using UnityEngine;
using UnityEngine.Events;
public class MpManager : MonoBehaviour
{
    public float Mp;
    public float maxMp;
    public float minMp;
    public UnityEvent AnimationEvent;
    public UnityEvent AnimationEvent2;
    public UnityEvent AnimationEvent3;
    public UnityEvent AnimationEvent4;
    public UnityEvent AnimationEvent5;

    /// <summary>
    /// Only the exact strings "1" to "5" match; anything else, null included, logs a warning and
    /// fires nothing.
    /// </summary>
    public void InvokeEventBasedOnCondition(string condition)
    {
        switch (condition)
        {
            case "1":
                AnimationEvent.Invoke();
                break;
            case "2":
                AnimationEvent2.Invoke();
                break;

            case "3":
                AnimationEvent3.Invoke();
                break;
            case "4":
                AnimationEvent4.Invoke();
                break;
            case "5":
                AnimationEvent5.Invoke();
                break;

            default:
                Debug.LogWarning("No matching condition found. No event invoked.");
                break;
        }
    }
    private void Start()
    {

    }

    /// <summary>
    /// The minimum check runs last, so if minMp exceeds maxMp the minimum wins: Mp 5, maxMp 3 and
    /// minMp 4 end at 4.
    /// </summary>
    public void CorrectAmount()
    {
        if (Mp > maxMp)
        {
            Mp = maxMp;
        }

        if (Mp < minMp)
        {
            Mp = minMp;
        }
    }
    public void Event1()
    {
        AnimationEvent.Invoke();
    }
}
