/*
 * Pauses by setting Time.timeScale to 0 and showing the restart button and item panel. Resuming
 * hides both and sets the scale back to 1. While paused, Time.deltaTime is 0 and FixedUpdate
 * stops, so deltaTime-based timers and physics stop too.
 */
using UnityEngine;

public class PauseScript3 : MonoBehaviour
{
    [SerializeField] private GameObject reStartButton;
    [SerializeField] private GameObject itemPanel;

    public void StopGame()
    {
        Time.timeScale = 0f;
        reStartButton.SetActive(true);
        itemPanel.SetActive(true);
    }

    public void ReStartGame()
    {
        itemPanel.SetActive(false);
        reStartButton.SetActive(false);
        Time.timeScale = 1f;
    }
   
}
