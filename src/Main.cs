/*
 * Main-menu button handlers that load the "Level" scene, quit the application, and show or hide
 * the options panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour
{
  public GameObject OptionsPanel;
  public GameObject MAINMENUPANEL;
  public GameObject gameoverpanel;

  public void Play(){
    SceneManager.LoadScene("Level");
  }

  public void Quit(){
    Application.Quit();
  }

  public void Options()
  {
   OptionsPanel.SetActive(true);
  }

   public void Close()
  {
   OptionsPanel.SetActive(false);
  }
}
