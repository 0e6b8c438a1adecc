/*
 * Holds an empty category component and a test component that pushes a child Slider's value to the
 * volume of one CriAtom category.
 */
using UnityEngine;

public class Scene_05_Category : MonoBehaviour
{
}

public class AudioPlayTest : MonoBehaviour
{

    public string categoryName;
    [SerializeField] public UnityEngine.UI.Slider slider;
    // Start is called before the first frame update 
    void Start()
    {
        // This overwrites any slider set in the inspector; the search includes this object itself.
        slider = GetComponentInChildren<UnityEngine.UI.Slider>();
    }

    public void SetVolume()
    {
        CriWare.CriAtom.SetCategoryVolume(categoryName, slider.value);
    }

    void SliderValueChange(float value)
    {
        CriWare.CriAtom.SetCategoryVolume(categoryName, slider.value);
    }

    void SliderValueChange2(float value)
    {
        CriWare.CriAtom.SetCategoryVolume(categoryName, 1f);
    }
}
