/*
 * Changes Mp on an MpManager component found by object name at Start, by adding GainMP, the full
 * maximum or half the maximum. Results at or above maxMp are stored as maxMp, and a success or
 * failure event fires. MP keeps the unclamped sum from the last call. With enumMode on, the chosen
 * Parameter's name replaces GaugeName as the object name.
 */
using UnityEngine;
using UnityEngine.Events;

public class MpGain : MonoBehaviour
{
    public enum Parameter
    {
        AttackLvManager01,
        HpMaxLvManager01,
        MagazineLvManager01
    }
    public GameObject MpManager;
    public string GaugeName = "MpManager01";
    public float GainMP;
    public float MP;
    private float halfMP;
    public UnityEvent FailedEvent;
    public UnityEvent SuccessEvent;

    public bool enumMode = false;
    public Parameter ParameterType;
    private void Start()
    {
        // GameObject.Find sees only active objects, so the target object must be active at Start.
        MpManager = GameObject.Find(GaugeName);

        if (enumMode)
        {
            string parameterName = ParameterType.ToString();
            MpManager = GameObject.Find(parameterName);

        }
    }

    /// <summary>
    /// A sum of -0.1 or below fails and leaves Mp unchanged; anything else succeeds. With maxMp 10:
    /// Mp 3 and GainMP -5 give -2, a failure; Mp 8 and GainMP 5 give 13, stored as 10; a sum of
    /// -0.05 is stored as is.
    /// </summary>
    public void MPup()
    {
        float Mp = MpManager.GetComponent<MpManager>().Mp;
        float maxMp = MpManager.GetComponent<MpManager>().maxMp;
        float newMP = Mp + GainMP;
        MP = newMP;

        if (newMP <= -0.1f)
        {
            FailedEvent.Invoke();
        }
        else if (newMP >= maxMp)
        {
            SuccessEvent.Invoke();
            MpManager.GetComponent<MpManager>().Mp = maxMp;
        }
        else
        {
            SuccessEvent.Invoke();
            MpManager.GetComponent<MpManager>().Mp = newMP;
        }

    }
    /// <summary>
    /// Uses minMp as the floor: a sum at or below it fails and Mp is set to minMp, so minMp 0, Mp 2
    /// and GainMP -5 give -3 and store 0.
    /// </summary>
    public void MPamount()
    {
        float Mp = MpManager.GetComponent<MpManager>().Mp;
        float maxMp = MpManager.GetComponent<MpManager>().maxMp;
        float minMp = MpManager.GetComponent<MpManager>().minMp;
        float newMP = Mp + GainMP;
        MP = newMP;

        if (newMP <= minMp)
        {
            FailedEvent.Invoke();
            MpManager.GetComponent<MpManager>().Mp = minMp;
        }
        else if (newMP >= maxMp)
        {
            SuccessEvent.Invoke();
            MpManager.GetComponent<MpManager>().Mp = maxMp;
        }
        else
        {
            SuccessEvent.Invoke();
            MpManager.GetComponent<MpManager>().Mp = newMP;
        }

    }
    /// <summary>
    /// Adds maxMp itself, so whenever Mp is 0 or more the sum reaches maxMp and Mp ends at maxMp.
    /// </summary>
    public void MPMaxup()
    {
        float Mp = MpManager.GetComponent<MpManager>().Mp;
        float maxMp = MpManager.GetComponent<MpManager>().maxMp;
        float newMP = Mp + maxMp;
        MP = newMP;

        if (newMP <= -0.1f)
        {
            FailedEvent.Invoke();
        }
        else if (newMP >= maxMp)
        {
            SuccessEvent.Invoke();
            MpManager.GetComponent<MpManager>().Mp = maxMp;
        }
        else
        {
            SuccessEvent.Invoke();
            MpManager.GetComponent<MpManager>().Mp = newMP;
        }

    }
    /// <summary>
    /// With maxMp 10, Mp 3 becomes 8, and Mp 7 gives 12, which is stored as 10.
    /// </summary>
    public void MPHalfup()
    {
        float Mp = MpManager.GetComponent<MpManager>().Mp;
        float maxMp = MpManager.GetComponent<MpManager>().maxMp;
        float halfMP = maxMp / 2;
        float newMP = Mp + halfMP;
        MP = newMP;

        if (newMP <= -0.1f)
        {
            FailedEvent.Invoke();
        }
        else if (newMP >= maxMp)
        {
            SuccessEvent.Invoke();
            MpManager.GetComponent<MpManager>().Mp = maxMp;
        }
        else
        {
            SuccessEvent.Invoke();
            MpManager.GetComponent<MpManager>().Mp = newMP;
        }

    }
    public void EventSuccess()
    {
        SuccessEvent.Invoke();
    }
    public void Event()
    {
        MpManager.GetComponent<MpManager>().Event1();
    }


}
