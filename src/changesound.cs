using UnityEngine;
using UnityEngine.UI;

public class changesound : MonoBehaviour
{
    Sprite SoundOn;
    public Sprite SoundOff;
    public Button button;
    public static bool on = true;
    public AudioSource gameover;
    public AudioSource coin;
    public AudioSource obstacle;
    public AudioSource background;
    
    // Start is called before the first frame update
    void Start()
    {
       SoundOn = button.image.sprite;
    }

    // Update is called once per frame
    void Update()
    {
       // The icon follows the global listener volume each frame, so it shows the real state even
       // if another object changed it.
       if(AudioListener.volume == 1)
        button.image.sprite = SoundOn;
        else
         button.image.sprite = SoundOff;

    }

    /// <summary>
    /// Toggles global audio between 0 and 1; the static flag starts true, as the sound does, so the
    /// first press mutes.
    /// </summary>
    public void buttonactivate(){
        if(on){
button.image.sprite = SoundOff;
on = false;
AudioListener.volume = 0;
        }
        else
        {
            button.image.sprite = SoundOn;
            on = true;
             AudioListener.volume = 1;
        }
    }
}
