/*
 * Scrolls a column of UI symbols downward while spinning, moving any symbol that drops below the
 * bottom to above the current top. On stop, it shifts the whole column so one chosen symbol lands
 * at desiredStopY. Start stacks the symbols from y = 0 downward in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class VerticalSlotReal : MonoBehaviour
{
    public List<RectTransform> symbols;
    public float initialSpeed = 100f;
    public float symbolSpacing = 100f;
    public float speed;
    public float desiredStopY = 200f;
    public RectTransform thirdSymbolFromTop;

    private bool isSpinning;

    void Start()
    {
        RepositionSymbols();
    }

    void Update()
    {
        if (isSpinning)
        {
            foreach (RectTransform symbol in symbols)
            {
                Vector2 pos = symbol.anchoredPosition;
                pos.y -= speed * Time.deltaTime;
                symbol.anchoredPosition = pos;

                // For example, with height 100, spacing 100 and the top symbol at y = 0, the
                // wrapped symbol goes to 0 + 100 + 100 = 200.
                if (pos.y < -symbol.rect.height)
                {
                    float newY = FindHighestSymbolPosition() + symbol.rect.height + symbolSpacing;
                    symbol.anchoredPosition = new Vector2(symbol.anchoredPosition.x, newY);
                }
            }
        }
    }

    public void StartSpinning()
    {
        if (!isSpinning)
        {
            // speed is reset on every start, so changes to it last only until the next
            // StartSpinning.
            speed = initialSpeed;
            isSpinning = true;
        }
    }

    public void StopSpinning()
    {
        isSpinning = false;
        AlignThirdSymbolFromTop();
    }

    private void AlignThirdSymbolFromTop()
    {
        List<RectTransform> sortedSymbols = new List<RectTransform>(symbols);
        // The ascending sort puts the lowest y first, so index 3 is the fourth symbol counted from
        // the bottom. With fewer than four symbols, the inspector-assigned thirdSymbolFromTop is
        // used instead.
        sortedSymbols.Sort((a, b) => a.anchoredPosition.y.CompareTo(b.anchoredPosition.y));

        if (sortedSymbols.Count >= 4)
        {
            thirdSymbolFromTop = sortedSymbols[3]; // 上から3番目のシンボル
        }

        // For example, desiredStopY 200 and the chosen symbol at 145 give adjustY 55. Adding it to
        // every symbol keeps their spacing.
        float adjustY = desiredStopY - thirdSymbolFromTop.anchoredPosition.y;

        foreach (RectTransform symbol in symbols)
        {
            symbol.anchoredPosition += new Vector2(0, adjustY);
        }
    }



    private float FindHighestSymbolPosition()
    {
        float highestY = float.MinValue;

        foreach (RectTransform symbol in symbols)
        {
            if (symbol.anchoredPosition.y > highestY)
            {
                highestY = symbol.anchoredPosition.y;
            }
        }

        return highestY;
    }



    private void RepositionSymbols()
    {
        float currentY = 0;
        foreach (RectTransform symbol in symbols)
        {
            symbol.anchoredPosition = new Vector2(symbol.anchoredPosition.x, currentY);
            currentY -= symbol.rect.height + symbolSpacing;
        }
    }

}
