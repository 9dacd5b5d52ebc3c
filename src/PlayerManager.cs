/*
 * Holds the run's shared state in static fields that playercontroller and Pause read and write:
 * the game-over and started flags, the coin score, and three energy counters measured against
 * MaxEnergy. Start resets this state. Update shows the game-over panel, refreshes the labels,
 * starts the run on keypad Enter and toggles pause on Escape.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;


public class PlayerManager : MonoBehaviour
{
    public static bool gameover;

    public GameObject gameoverPanel;

    public static bool startgame;

    public GameObject starttext;

    public GameObject pause1;

    public static int noOfcoins;

    public TextMeshProUGUI score;

    public static int RedEnergy;

    public static int BlueEnergy;

    public static int GreenEnergy;

    public static int MaxEnergy = 5;

    public TextMeshProUGUI Redd;
    public TextMeshProUGUI Greenn;
    public TextMeshProUGUI Bluee;

    public GameObject Player;

    public GameObject PausePanel;
    public AudioSource pausesound;

    // Start is called before the first frame update

    void Start()
    {
        
        // Static fields keep their values across scene loads, so without this reset a replay would
        // begin already over, with the old score and energy.
        gameover = false;
        Time.timeScale = 1;
        startgame = false;
        noOfcoins = 0;
        RedEnergy = 0;
        BlueEnergy = 0;
        GreenEnergy = 0;
        
        
    }

    // Update is called once per frame
    void Update()
    {
    

        if (gameover == true)
        {
            // A timeScale of 0 also stops the WaitForSeconds-based spawners; Start sets it back to
            // 1.
            Time.timeScale = 0;
            gameoverPanel.SetActive(true);
           
        }

        score.text = "Score: " + noOfcoins;

        // A counter above MaxEnergy leaves its label at the last value shown; for example, red 4
        // plus a green-bonus 2 gives 6.
        if (RedEnergy <= MaxEnergy)
        {
            Redd.text = "RedEnergy: " + RedEnergy;
        }
        if (GreenEnergy <= MaxEnergy)
        {
            Greenn.text = "GreenEnergy: " + GreenEnergy;
        }
        if (BlueEnergy <= MaxEnergy)
        {
            Bluee.text = "BlueEnergy: " + BlueEnergy;
        }
        


        if (Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            startgame = true;
            Destroy(starttext);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (startgame == true)
            {
                pausesound.Play();
                startgame = false;
                PausePanel.SetActive(true);
               

            }
            else if (startgame == false)
            {
                
                // This uses Unity's object-to-bool test, which is true once Enter has destroyed
                // starttext, so Escape cannot begin the run before Enter.
                if (starttext == false)
                {
                    pausesound.Play();
                   
                    startgame = true;
                    PausePanel.SetActive(false);
                    
                }
            }

        }
       


    }

}
