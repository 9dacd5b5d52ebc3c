/*
 * Pause-menu button handlers. Resuming sets the static PlayerManager.startgame, which the player's
 * Update and FixedUpdate check before moving, and hides the pause panel. The other handlers load
 * scenes by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class Pause : MonoBehaviour
{
    public GameObject PausePanel;
    public TextMeshProUGUI Blueee;
    public GameObject mainmenupanel;
    public GameObject gameoverpanel;
    public void Resumee()
    {
        PlayerManager.startgame = true;
        PausePanel.SetActive(false);

    }

    public void Restartt()
    {
        mainmenupanel.SetActive(false);
        SceneManager.LoadScene("Level");
    }

    public void MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

     public void Score()
    {
        SceneManager.LoadScene("ScoreWindow");
    }
}
