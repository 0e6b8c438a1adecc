/*
 * Binds a UI Slider on the same object to the volume of one CriAtom category. Awake hooks the
 * change listener and pushes the slider's current value, and each later slider change sends the
 * new 0–1 value.
 */
using UnityEngine;
using UnityEngine.UI;
using CriWare;

public class CriCategoriVolumeChange : MonoBehaviour
{
    // カテゴリ名
    public string VolumeCategori = "MUSIC";
    //設計の出力（min）
    public float minAttenuation = -80;
    //設計の出力（max）
    public float maxAttenuation;
    //カテゴリのボリューム値（0～1）
    public float CategoriVolume = 1;
    //Sliderの値を格納
    protected Slider m_Slider;
    /// <summary>
    /// The category first gets the inspector value, which the slider's value then overwrites within
    /// this same call.
    /// </summary>
    void Awake()
    {
        //SliderのValueを取得
        m_Slider = GetComponent<Slider>();
        //Valueが変更されたタイミングでSliderValueChange関数が実行
        m_Slider.onValueChanged.AddListener(SliderValueChange);
        // 初期化
        CriAtom.SetCategoryVolume(VolumeCategori, CategoriVolume);
        // 計算
        CategoriVolume = m_Slider.value;
        // 設定
        CriAtom.SetCategoryVolume(VolumeCategori, CategoriVolume);
    }
   
    public void SliderValueChange(float value)
    {
        // 計算
        CategoriVolume = m_Slider.value;
        CriAtom.SetCategoryVolume(VolumeCategori, CategoriVolume);
    }
}
