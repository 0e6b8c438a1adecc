/*
 * Forwards calls to the AnimationEventEx component on every object with the tag stored in
 * _tagName. Each public method searches afresh with FindGameObjectsWithTag, so objects tagged
 * later are included. It then passes its argument on and skips objects that lack the component.
 */
using UnityEngine;

public class TagSearchExGroupVer : MonoBehaviour
{
    // [SerializeField]
    // 属性を付けると、プライベートメンバーであるにも関わらず、Inspectorウィンドウに表示され、シリアル化される
    // https://docs.unity3d.com/ja/current/ScriptReference/SerializeField.html
    [SerializeField]
    [Tag]     // Tagドロワーで遊ぶために、わざとDoNotTagizeをつけていない
    private string _tagName;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // 指定したタグを持つオブジェクトのAnimationEventExスクリプトを完全一致で探して実行するメソッド
    public void TriggerEvent1()
    {
        // Only active objects are returned, and a tag missing from the project's tag list makes
        // this call throw. An empty result simply does nothing.
        GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag(_tagName);

        foreach (GameObject obj in objectsWithTag)
        {
            // GetComponent returns the first AnimationEventEx on the object, so an object carrying
            // several of them gets only one call.
            AnimationEventEx animationEventEx = obj.GetComponent<AnimationEventEx>();
            if (animationEventEx != null)
            {
                animationEventEx.Event1();
            }
        }
    }

    // 指定したタグを持つオブジェクトのAnimationEventExスクリプトを完全一致で探して実行するメソッド
    public void TriggerEventBasedOnCondition(string condition)
    {
        // The condition string goes to each matching component unchanged; what it selects is
        // decided by InvokeEventBasedOnCondition.
        GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag(_tagName);

        foreach (GameObject obj in objectsWithTag)
        {
            AnimationEventEx animationEventEx = obj.GetComponent<AnimationEventEx>();
            if (animationEventEx != null)
            {
                animationEventEx.InvokeEventBasedOnCondition(condition);
            }
        }
    }

    // Float型の値を設定するメソッド
    public void SetFloatNumber(float number)
    {
        // The scene is searched on every call, so calling these methods every frame repeats the
        // search every frame.
        GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag(_tagName);

        foreach (GameObject obj in objectsWithTag)
        {
            AnimationEventEx animationEventEx = obj.GetComponent<AnimationEventEx>();
            if (animationEventEx != null)
            {
                animationEventEx.SetFloatNumber(number);
            }
        }
    }


    // Int型の値を設定するメソッド
    public void SetIntNumber(int number)
    {
        // Same lookup and skip rules as above; every match receives the same int.
        GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag(_tagName);

        foreach (GameObject obj in objectsWithTag)
        {
            AnimationEventEx animationEventEx = obj.GetComponent<AnimationEventEx>();
            if (animationEventEx != null)
            {
                animationEventEx.SetIntNumber(number);
            }
        }
    }

    // String型の値を設定するメソッド
    public void SetStringNumber(string number)
    {
        // Same lookup and skip rules; the string is passed as is, including null.
        GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag(_tagName);

        foreach (GameObject obj in objectsWithTag)
        {
            AnimationEventEx animationEventEx = obj.GetComponent<AnimationEventEx>();
            if (animationEventEx != null)
            {
                animationEventEx.SetStringNumber(number);
            }
        }
    }


    //bool型を設定するメソッド
    public void SetBoolNumber(bool value)
    {
        // Same lookup and skip rules; every match receives the same bool.
        GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag(_tagName);

        foreach (GameObject obj in objectsWithTag)
        {
            AnimationEventEx animationEventEx = obj.GetComponent<AnimationEventEx>();
            if (animationEventEx != null)
            {
                animationEventEx.SetBoolNumber(value);
            }
        }
    }

}
