/*
 * Counts elapsed time while WatchTime is true and shows it as minutes, seconds and hundredths in a
 * TMP text. Because the timer uses Time.deltaTime, it stops while timeScale is 0.
 */
using TMPro;
using UnityEngine;

public class TimeManagerRouge : MonoBehaviour
{
    public bool WatchTime;
    public float time = 0;
    public TMP_Text TimeText;
    float second;
    int minute;
    int hour;

    /// <summary>
    /// Stops and zeroes the count without refreshing the text. Call TimerAppear afterwards to show
    /// 00:00.00.
    /// </summary>
    public void Resettime() {
        WatchTime = false;
        time = 0;
    }

    void Update()
    {
        if (WatchTime)
        {
            time += Time.deltaTime;
            // For time 75.456, min is 1, sec is 15 and msec is FloorToInt(0.456 × 100) = 45, so
            // the text reads "01:15.45". Minutes are not wrapped at 60.
            int min = Mathf.FloorToInt(time / 60);
            int sec = Mathf.FloorToInt(time - min * 60);
            int msec = Mathf.FloorToInt(((time - min * 60) - sec) * 100);
            string text = string.Format("{0:00}:{1:00}.{2:00}", min, sec, msec);
            TimeText.text = text;
        }
    }

    public void TimeWatch(bool Watch)
    {
        WatchTime = Watch;
    }

    /// <summary>
    /// Shows the current value once, which is useful after a reset or while the timer is stopped.
    /// </summary>
    public void TimerAppear()
    {
        int min = Mathf.FloorToInt(time / 60);
        int sec = Mathf.FloorToInt(time - min * 60);
        int msec = Mathf.FloorToInt(((time - min * 60) - sec) * 100);
        string text = string.Format("{0:00}:{1:00}.{2:00}", min, sec, msec);
        TimeText.text = text;
    }

}
