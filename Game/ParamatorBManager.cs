/*
 * Changes one level field of a ParamatorB asset, chosen by an enum. Each public adjust call turns
 * the selected enum member into its name and looks up a public int field with that name by
 * reflection. It then adds the amount and clamps the result to [minValue, maxValue]. parameterType
 * can also be chosen at random, either from any member or from any member except the current one.
 */
using UnityEngine;
using TMPro;

public class ParamatorBManager : MonoBehaviour
{
    public ParamatorB paramatorB;
    public ParamatorB.ParameterTypeB parameterType;
    public ParamatorB.ParameterTypeOther ParameterTypeOther;
    public int minValue = 1;
    public int maxValue = 10;

    // パラメーターを変更するメソッド
    public void AdjustParameter(int amount)
    {
        // Public entry point, so a UI event can pass the step size. It always acts on
        // parameterType, never on ParameterTypeOther.
        ChangeParameter(amount);
    }

    private void ChangeParameter(int amount)
    {
        // パラメーター名を取得
        string parameterName = parameterType.ToString();

        // パラメーターのフィールド情報を取得
        System.Reflection.FieldInfo field = paramatorB.GetType().GetField(parameterName);

        // GetField finds only public fields. The int check keeps the cast below from failing on a
        // field of another type.
        if (field != null && field.FieldType == typeof(int))
        {
            // 現在の値を取得し、amountを加算
            int newValue = (int)field.GetValue(paramatorB) + amount;

            // 値をクランプして設定
            newValue = Mathf.Clamp(newValue, minValue, maxValue);
            // Clamping comes before the write. For example, level 9 with amount +3 becomes 12 and
            // is stored as 10; level 2 with amount -5 becomes -3 and is stored as 1.
            field.SetValue(paramatorB, newValue);
        }
        else
        {
            Debug.LogWarning($"Field {parameterName} not found or is not of type int.");
        }
    }

    public void ChangeParameterOther(int amount)
    {
        // パラメーター名を取得
        string parameterName = ParameterTypeOther.ToString();

        // パラメーターのフィールド情報を取得
        System.Reflection.FieldInfo field = paramatorB.GetType().GetField(parameterName);

        // Same lookup, add and clamp as ChangeParameter, but the name comes from
        // ParameterTypeOther.
        if (field != null && field.FieldType == typeof(int))
        {
            // 現在の値を取得し、amountを加算
            int newValue = (int)field.GetValue(paramatorB) + amount;

            // 値をクランプして設定
            newValue = Mathf.Clamp(newValue, minValue, maxValue);
            field.SetValue(paramatorB, newValue);
        }
        else
        {
            Debug.LogWarning($"Field {parameterName} not found or is not of type int.");
        }
    }

    /// <summary>
    /// The integer Random.Range excludes its upper bound, so the indices run 0 to Length-1 and each
    /// of the six members is equally likely.
    /// </summary>
    public void SetRandomParameter()
    {
        // パラメーターの種類（ParameterTypeB enum）を配列として取得
        System.Array values = System.Enum.GetValues(typeof(ParamatorB.ParameterTypeB));

        // ランダムにパラメーターの種類を選択
        parameterType = (ParamatorB.ParameterTypeB)values.GetValue(Random.Range(0, values.Length));
    }

    public void SetRandomParameterExcludingCurrent()
    {
        // パラメーターの種類（ParameterTypeB enum）を配列として取得
        System.Array values = System.Enum.GetValues(typeof(ParamatorB.ParameterTypeB));

        // 現在のparameterTypeを除外してランダムにパラメーターを選択
        ParamatorB.ParameterTypeB newType;
        // Draws again until the result differs from the current type. With six members, each draw
        // succeeds with chance 5/6. The enum needs at least two members, or the loop never ends.
        do
        {
            newType = (ParamatorB.ParameterTypeB)values.GetValue(Random.Range(0, values.Length));
        } while (newType == parameterType); // 現在と異なるまで再試行

        parameterType = newType;
    }
}
