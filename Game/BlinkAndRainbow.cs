/*
 * Pulses this object's emission color each frame, scaling the color read at Start between black
 * and full, or cycles its hue at full saturation and brightness; isBlinking, read in each Update,
 * picks the mode.
 */
using UnityEngine;

public class BlinkAndRainbow : MonoBehaviour
{
    public float blinkSpeed = 0.4f;
    public float rainbowSpeed = 0.1f;
    public bool isBlinking = true; // どちらのモードで動作するかを切り替えるフラグ

    private Renderer rend;
    private Material material;
    private Color baseEmissionColor;

    void Start()
    {
        rend = GetComponent<Renderer>();
        // Reading rend.material gives this renderer its own material instance, so other objects
        // using the same material are unaffected.
        material = rend.material;
        baseEmissionColor = material.GetColor("_EmissionColor");
    }

    void Update()
    {
        if (isBlinking)
        {
            // 輝きを周期的に変化させる計算
            float blink = Mathf.PingPong(Time.time * blinkSpeed, 1.0f);
            // Emissionの色を計算し、設定する
            Color newEmissionColor = baseEmissionColor * Mathf.LinearToGammaSpace(blink);
            material.SetColor("_EmissionColor", newEmissionColor);
        }
        else
        {
            // 虹色に変化させる計算
            Color rainbowColor = Color.HSVToRGB(Mathf.PingPong(Time.time * rainbowSpeed, 1.0f), 1.0f, 1.0f);
            material.SetColor("_EmissionColor", rainbowColor);
        }
    }
    public void ToggleBlinking()
    {
        isBlinking = !isBlinking;
    }
    public void ToggleRainbow()
    {
        isBlinking = false;
    }

}
