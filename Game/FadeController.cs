/*
 * Drives an Image's alpha frame by frame from three flags checked in Update. Fade in lowers alpha
 * to 0 and then hides the image, fade out shows it and raises alpha to 1, and flash raises alpha
 * to 1 and then hands over to fade in. Start caches the image's colour, and SetAlpha rebuilds the
 * colour from those fields at each step, so RGB stays as it was at start.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// フェード効果を制御するためのコントローラスクリプト<br />
/// </summary>
public class FadeController : MonoBehaviour
{
    // フェードの速度
    public float fadeSpeed = 0.02f;
    // フラッシュの強さ
    public float flashFlame = 0.1f;
    // フェードイン開始までの時間（秒）
    public int time = 1;

    // 色の各成分のデータ
    private float red, green, blue, alfa;

    // フェード処理を開始するかどうか
    public bool isFadeOut = false;
    public bool isFadeIn = false;
    public bool isflash = false;

    // フェードアウトを使用するイメージコンポーネント
    private Image fadeImage;
    #region フェードアウト用
    /// <summary>
    /// 開始前の処理。<br />
    /// 最初の1フレーム目のUpdateの前に一度だけ実行される。
    /// </summary>
    void Start()
    {
        // フェード用イメージコンポーネントの取得
        fadeImage = GetComponent<Image>();
        // 色の各成分がどのような値か
        red = fadeImage.color.r;
        green = fadeImage.color.g;
        blue = fadeImage.color.b;
        alfa = fadeImage.color.a;
    }
    /// <summary>
    /// 更新処理を実行する。毎フレーム1回実行される
    /// </summary>
    private void Update()
    {
        // Fade in runs before fade out, so when both flags are set in one frame their steps cancel
        // out on alpha.
        if (isFadeIn)
        {
            StartFadeIn();
        }
        // フェードアウトフラグがTrueの場合
        if (isFadeOut)
        {
            StartFadeOut();
        }
        if(isflash)
        {
            OneFlash();
        }
    }
    /// <summary>
    /// フェードイン<br />
    /// 画面を徐々に明るくする
    /// </summary>
    void StartFadeIn()
    {
        // 不透明度を徐々に下げる
        alfa -= fadeSpeed;
        // 色と不透明度を、FadeImageに適用する
        SetAlpha();
        // 完全に透明になったら処理を抜ける
        if (alfa <= 0)
        {
            // フェードイン処理を終了する
            isFadeIn = false;
            // フェード用の背景は必要がないので非表示にする
            fadeImage.enabled = false;
        }
    }
    #endregion
    #region フェードイン用
    /// <summary>
    /// フェードアウト<br />
    /// 画面を徐々に暗くする
    /// </summary>
    void StartFadeOut()
    {
        // フェードアウト用の背景を表示する
        fadeImage.enabled = true;
        // 不透明度を徐々に上げる
        alfa += fadeSpeed;
        // 色と不透明度を、FadeImageに適用する
        SetAlpha();
        // 完全に不透明になったら処理を抜ける
        if (alfa >= 1)
        {
            // フェードアウト処理を終了する
            isFadeOut = false;
        }
    }
    /// <summary>
    /// 色と不透明度を、FadeImageに適用する
    /// </summary>
    void SetAlpha()
    {
        // Alpha is not clamped: with fadeSpeed 0.02 starting from 0.99, one step gives 1.01 before
        // the flag stops.
        fadeImage.color = new Color(red, green, blue, alfa);
    }

    /// <summary>
    /// This is the per-frame step of the flash. Because it sets isflash, one outside call starts
    /// it, and Update then repeats it until alpha reaches 1.
    /// </summary>
    public void OneFlash()
    {
        isflash = true;
        fadeImage.enabled = true;
        // 不透明度を徐々に上げる
        alfa += fadeSpeed;
        // 色と不透明度を、FadeImageに適用する
        SetAlpha();
        // 完全に不透明になったら処理を抜ける
        if (alfa >= 1)
        {
            // フラッシュ処理を終了する
            isflash = false;
            isFadeIn = true;
        }
    }
    #endregion

    public void OneFlash2()
    {

        isFadeOut = true;
        fadeImage.enabled = true;
        // 不透明度を徐々に上げる
        alfa += fadeSpeed;
        // 色と不透明度を、FadeImageに適用する
        SetAlpha();
        // OneFlash2 takes a single step and sets isFadeOut, which Update carries on; fade in is
        // switched on after time seconds whether or not fade out has finished.
        Invoke(nameof(BOOLfade), time);
    }

    public void BOOLfade()
    {
        isFadeIn = true;
    }

}
