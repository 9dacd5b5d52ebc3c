/*
 * Button handlers that reload the "Level" scene or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Events : MonoBehaviour
{
   
 public void ReplayGame()
 {
    SceneManager.LoadScene("Level");
 }
    public void QuitGame()
    {
        Application.Quit();
    }
}
