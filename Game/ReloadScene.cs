using UnityEngine;
using UnityEngine.SceneManagement; // シーンの処理に関するライブラリ（書き忘れ注意！）

public class ReloadScene : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    public void Reroad()
    {
        // Reloads the active scene by name, which resets every object in that scene to its saved
        // state.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }


}
