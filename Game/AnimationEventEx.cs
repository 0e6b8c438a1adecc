/*
 * Five UnityEvent slots are fired either by Event1, which always fires the first, or by
 * InvokeEventBasedOnCondition, which picks one by its string; the four setters only store a value
 * in a public field for other code to read, and nothing here reads those fields or links them to
 * the events.
 */
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// Events fired by number and values kept by type; TagSearchExGroupVer relays its calls here.
/// </summary>
public class AnimationEventEx : MonoBehaviour
{
    public UnityEvent AnimationEvent;
    public UnityEvent AnimationEvent2;
    public UnityEvent AnimationEvent3;
    public UnityEvent AnimationEvent4;
    public UnityEvent AnimationEvent5;

    public float floatNumber;
    public int intNumber;
    public string stringNumber;
    public bool boolNumber;

    public void Event1()
    {
        AnimationEvent.Invoke();
    }

    public void InvokeEventBasedOnCondition(string condition)
    {
        // Only the exact strings "1" to "5" match; "01", " 1" or null fall through to the warning
        // and fire nothing.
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

    public void SetFloatNumber(float number)
    {
        floatNumber = number;
    }

    public void SetIntNumber(int number)
    {
        intNumber = number;
    }

    public void SetStringNumber(string number)
    {
        stringNumber = number;
    }

    public void SetBoolNumber(bool value)
    {
        boolNumber = value;
    }
}
