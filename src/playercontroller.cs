/*
 * Drives the runner from input and applies its form rules. Update is gated by
 * PlayerManager.startgame. It sets velocity, switches form on J, K and L, uses powers on Space,
 * ends forms whose energy ran out and snaps the player between three lanes; FixedUpdate then moves
 * the CharacterController. The form is the material in currentPlayerMaterial, and energy and score
 * live in PlayerManager's static fields. Obstacle hits decide between losing a form, surviving or
 * game over, and triggers add energy and score.
 */
using System.Collections.Generic;
using UnityEngine;

public class playercontroller : MonoBehaviour
{
    /// <summary>
    /// Lane index 0, 1 or 2 stands for left, middle and right; Update keeps it in that range.
    /// </summary>
    private int desiredLane = 1;
    public float laneDistance = 2.5f;
    public float forwardSpeed;
    private CharacterController controller;
    /// <summary>
    /// z holds forward speed and y vertical velocity; x stays 0 because lane changes set
    /// transform.position directly.
    /// </summary>
    private Vector3 direction;
    public float jumpForce;
    public float Gravity = -20;
    public GameObject obstacle;
    public Material maxRedEnergyMaterial;
    public Material defaultMaterial;
    public Material maxGreenEnergyMaterial;
    public Material maxBlueEnergyMaterial;
    private Renderer playerRenderer;
    public Material currentPlayerMaterial;
    private List<GameObject> existingObstacles = new List<GameObject>();
    /// <summary>
    /// This is the green bonus armed by Space; the next collectible consumes it, and while it is
    /// armed no collectible adds ordinary energy.
    /// </summary>
    private bool greenFormActivated;
    private bool greenFormdeActivated;
    /// <summary>
    /// Set when an obstacle hit strips a form without a shield. The next obstacle hit in the
    /// default form then destroys that obstacle instead of ending the run, and clears this flag.
    /// </summary>
    private bool switchedmaterial;
    /// <summary>
    /// This is the blue shield armed by Space; it absorbs one obstacle hit and keeps the blue form.
    /// </summary>
    private bool blueFormActivated;
    public AudioSource GameOver;
    public AudioSource BackGround;
    public AudioSource CoinCollect;
    public AudioSource obstaclecollide;
    public AudioSource powerused;
    public AudioSource formchanged;
    public AudioSource pausesound;
    public AudioSource wrongaction;
    

    // Start is called before the first frame update
    void Start()
    {
        playerRenderer = GetComponent<Renderer>();
        playerRenderer.material = defaultMaterial;
        currentPlayerMaterial = defaultMaterial;

        controller = GetComponent<CharacterController>();

        existingObstacles.AddRange(GameObject.FindGameObjectsWithTag("obstacle"));
        greenFormdeActivated = false;
        blueFormActivated = false;
        BackGround.Play();
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing moves or reacts while the run is unstarted or paused, since Pause and Escape
        // clear this flag.
        if (!PlayerManager.startgame)
            return;
        direction.z = forwardSpeed;


        if (controller.isGrounded)
        {
            // Small downward push while grounded keeps isGrounded true on the next Move; a jump
            // that no Move has taken yet is kept.
            if (direction.y <= 0)
                direction.y = -1;
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                Jump();
            }
        }

        else
        {
            // Gravity accumulates once per rendered frame; with Gravity -20 at 60 frames per
            // second, y drops by about 0.33 each frame.
            direction.y += Gravity * Time.deltaTime;
        }


        // Switching form needs energy at MaxEnergy (5) and costs one point, so red 5 becomes 4.
        // The else-if chain handles at most one of J, K and L per frame, with J checked first.
        if (Input.GetKeyDown(KeyCode.J))
        {
            if (PlayerManager.RedEnergy >= PlayerManager.MaxEnergy)
            {
                formchanged.Play();
                PlayerManager.RedEnergy--;
                // Entering red disarms both the bonus and the shield; entering green below disarms
                // only the shield, and entering blue only the bonus.
                greenFormActivated = false;
                blueFormActivated = false;
                SwitchMaterial(maxRedEnergyMaterial);
            }

            else if (Input.GetKeyDown(KeyCode.J))
            {
                if (PlayerManager.RedEnergy < PlayerManager.MaxEnergy)
                    wrongaction.Play();
            }
        }

        else if (Input.GetKeyDown(KeyCode.K))
        {
            if (PlayerManager.GreenEnergy >= PlayerManager.MaxEnergy)
            {
                formchanged.Play();
                PlayerManager.GreenEnergy--;
                blueFormActivated = false;
                SwitchMaterial(maxGreenEnergyMaterial);

            }
            else if (Input.GetKeyDown(KeyCode.K))
            {
                if (PlayerManager.GreenEnergy < PlayerManager.MaxEnergy)
                    wrongaction.Play();
            }

        }

        else if (Input.GetKeyDown(KeyCode.L))
        {
            if (PlayerManager.BlueEnergy >= PlayerManager.MaxEnergy)
            {
                formchanged.Play();
                PlayerManager.BlueEnergy--;
                greenFormActivated = false;
                SwitchMaterial(maxBlueEnergyMaterial);
            }
            else if (Input.GetKeyDown(KeyCode.L))
            {
                if (PlayerManager.BlueEnergy < PlayerManager.MaxEnergy)
                    wrongaction.Play();
            }

        }


        // Space uses the current form. Red spends a point to clear obstacles ahead, green and blue
        // each spend a point to arm one bonus or shield, and the default form only plays the error
        // sound.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (currentPlayerMaterial == maxRedEnergyMaterial)
            {
               powerused.Play();
                // From 5, the switch leaves 4, so four uses bring red to 0 and the check below
                // ends the form in the same frame.
                PlayerManager.RedEnergy--;
                DestroyObstaclesInFront("obstacle");
                Debug.Log("Obstacles destroyed.");
            }
            else if (currentPlayerMaterial == maxGreenEnergyMaterial)
            {
                if (!greenFormActivated && PlayerManager.GreenEnergy > 0)
                {
                    powerused.Play();
                   
                    PlayerManager.GreenEnergy--;
                    greenFormActivated = true;
                }
            }
            else if (currentPlayerMaterial == maxBlueEnergyMaterial)
            {
                if (!blueFormActivated && PlayerManager.BlueEnergy > 0)
                {
                   
                    powerused.Play();
                    PlayerManager.BlueEnergy--;
                    blueFormActivated = true;
                }
            }
            else
            {
                wrongaction.Play();
            }
        }

        // Each form ends when its energy reaches exactly zero, returning to the default material;
        // green and blue only once the bonus or shield armed with the last point is used.
        if (currentPlayerMaterial == maxRedEnergyMaterial && PlayerManager.RedEnergy == 0)
        {
             formchanged.Play();
             powerused.Stop();
            playerRenderer.material = defaultMaterial;
            // After this, currentPlayerMaterial matches none of the form materials, so later form
            // checks treat the player as default.
            SwitchMaterial(playerRenderer.material);
        }

        if (currentPlayerMaterial == maxGreenEnergyMaterial && PlayerManager.GreenEnergy == 0 && !greenFormActivated)
        {
             powerused.Stop();
             formchanged.Play();
            greenFormActivated = false;
            playerRenderer.material = defaultMaterial;
            SwitchMaterial(playerRenderer.material);
        }

        if (currentPlayerMaterial == maxBlueEnergyMaterial && PlayerManager.BlueEnergy == 0 && !blueFormActivated)
        {
             powerused.Stop();
             formchanged.Play();
            playerRenderer.material = defaultMaterial;
            SwitchMaterial(playerRenderer.material);
        }

        // Right arrow or D moves right, capped at lane 2; left arrow or A moves left, floored at
        // 0. For example, lane 2 plus Right stays at 2.
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            desiredLane++;
            if (desiredLane == 3)
            {
                desiredLane = 2;
            }
        }


        if (Input.GetKeyDown(KeyCode.D))

        {
            desiredLane++;
            if (desiredLane == 3)
            {
                desiredLane = 2;
            }

        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            desiredLane--;
            if (desiredLane == -1)
            {
                desiredLane = 0;
            }
        }

        if (Input.GetKeyDown(KeyCode.A))

        {
            desiredLane--;
            if (desiredLane == -1)
            {
                desiredLane = 0;
            }

        }
        if (!PlayerManager.startgame)
        {
           BackGround.Stop();
        }
        
        


        // Keeps the current z and y, projected on forward and up, which gives (0, y, z) for an
        // unrotated player; the side lanes then add plus or minus laneDistance.
        Vector3 targetPosition = transform.position.z * transform.forward + transform.position.y * transform.up;
        if (desiredLane == 0)
        {
            targetPosition += Vector3.left * laneDistance;

        }

        else if (desiredLane == 2)
        {
            targetPosition += Vector3.right * laneDistance;
        }
        

        // With a fixed step of 0.02 s the factor is 1.6, which Vector3.Lerp clamps to 1, so a lane
        // change lands in one frame.
        transform.position = Vector3.Lerp(transform.position, targetPosition, 80 * Time.fixedDeltaTime);
    }

    private void FixedUpdate()
    {
        if (!PlayerManager.startgame)
            return;
        // Applies the velocity built in Update once per physics step; forwardSpeed 10 with a 0.02
        // s step moves the player 0.2 units.
        controller.Move(direction * Time.fixedDeltaTime);

    }

    /// <summary>
    /// Sets vertical velocity to jumpForce, which gravity in Update then reduces on each airborne
    /// frame.
    /// </summary>
    void Jump()
    {
        // Applying an upward force for the jump
        direction.y = +jumpForce;

    }

    /// <summary>
    /// The CharacterController calls this for colliders its Move touches. In any form, an armed
    /// shield destroys the obstacle and keeps blue; otherwise the form is lost and switchedmaterial
    /// is set. In the default form that flag lets one hit pass; without it, the run ends.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.transform.tag == "obstacle")
        {
           
            obstaclecollide.Play();

            if (currentPlayerMaterial == maxRedEnergyMaterial || currentPlayerMaterial == maxBlueEnergyMaterial || currentPlayerMaterial == maxGreenEnergyMaterial)
            {

                if (blueFormActivated)
                {

                    Destroy(hit.gameObject);
                    SwitchMaterial(maxBlueEnergyMaterial);
                    blueFormActivated = false;
                }

                else
                {
                     formchanged.Play();
                     playerRenderer.material = defaultMaterial;
                    // The obstacle stays in place; the next hit, now in the default form, finds
                    // switchedmaterial set and destroys it.
                    SwitchMaterial(playerRenderer.material);
                    switchedmaterial = true;
                    greenFormdeActivated = false;
                    greenFormActivated = false;

                }

            }
            else
            {
                 obstaclecollide.Play();
                 
                if (switchedmaterial)
                {
                    
                    PlayerManager.gameover = false;
                    Destroy(hit.gameObject);
                    switchedmaterial = false;
                }

                else
                {
                    
                    GameOver.Play();
                    BackGround.Stop();
                    // PlayerManager.Update reads this flag, then freezes time and shows the
                    // game-over panel.
                    PlayerManager.gameover = true;

                    
                }
            }

        }

    }

    /// <summary>
    /// Every trigger plays the coin sound and is destroyed at the end, whatever its tag. Energy is
    /// handled before score because the score branch clears the green bonus, which the energy
    /// branch reads.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
         CoinCollect.Play();
        // Energy
        if (other.CompareTag("Red"))
        {
            // Energy rises only outside the matching form, below MaxEnergy and with no bonus
            // armed; red 4 becomes 5, which is enough for J.
            if (currentPlayerMaterial != maxRedEnergyMaterial && PlayerManager.RedEnergy < PlayerManager.MaxEnergy)
            {
                if (!greenFormActivated)
                    PlayerManager.RedEnergy++;
            }
        }
        else if (other.CompareTag("Blue"))
        {
            if (currentPlayerMaterial != maxBlueEnergyMaterial && PlayerManager.BlueEnergy < PlayerManager.MaxEnergy)
            {
                if (!greenFormActivated)
                {
                    PlayerManager.BlueEnergy++;
                }
            }
        }
        else if (other.CompareTag("Green"))
        {
            if (currentPlayerMaterial != maxGreenEnergyMaterial && PlayerManager.GreenEnergy < PlayerManager.MaxEnergy)
            {
                if (!greenFormActivated)
                {
                    PlayerManager.GreenEnergy++;
                }
            }
        }
        // Normal Score
        if (other.CompareTag("Red"))
        {
            // An armed bonus on a Red collectible gives 5 points and 2 red energy with no cap
            // check, so red 4 becomes 6; the bonus is then disarmed.
            if (greenFormActivated)
            {
                PlayerManager.noOfcoins = PlayerManager.noOfcoins + 5;
                PlayerManager.RedEnergy = PlayerManager.RedEnergy + 2;
                greenFormActivated = false;
            }

            else if (currentPlayerMaterial == maxRedEnergyMaterial)
            {
                PlayerManager.noOfcoins = PlayerManager.noOfcoins + 2;
            }
            else
            {
                PlayerManager.noOfcoins++;

            }
        }


        else if (other.CompareTag("Blue"))
        {
            if (greenFormActivated)
            {
                PlayerManager.noOfcoins = PlayerManager.noOfcoins + 5;
                PlayerManager.BlueEnergy = PlayerManager.BlueEnergy + 2;
                greenFormActivated = false;
            }
            else if (currentPlayerMaterial == maxBlueEnergyMaterial)
            {
                PlayerManager.noOfcoins = PlayerManager.noOfcoins + 2;
            }
            else
            {
                PlayerManager.noOfcoins++;
            }
        }
        else if (other.CompareTag("Green"))
        {
            // A Green collectible with the bonus armed gives 10 points and no energy.
            if (greenFormActivated)
            {
                PlayerManager.noOfcoins = PlayerManager.noOfcoins + 10;
                greenFormActivated = false;
            }
            else if (currentPlayerMaterial == maxGreenEnergyMaterial)
            {
                PlayerManager.noOfcoins = PlayerManager.noOfcoins + 2;
            }
            else
            {
                PlayerManager.noOfcoins++;
            }
        }

        Destroy(other.gameObject);
    }

    /// <summary>
    /// Keeps the renderer and currentPlayerMaterial in step, since every form check reads
    /// currentPlayerMaterial.
    /// </summary>
    void SwitchMaterial(Material material)
    {
        playerRenderer.material = material;
        currentPlayerMaterial = material;
    }

    void DestroyObstaclesInFront(string tag)
    {
        Vector3 frontPosition = transform.position;
        Vector3 forwardDirection = transform.forward;
        float destroyDistance = 30.0f;

        // Iterate through existing obstacles to destroy those in front
        foreach (var obstacle in GameObject.FindGameObjectsWithTag(tag))
        {
            // The dot product gives signed distance along forward, whatever the lane. An obstacle
            // 12 ahead is destroyed, while one 5 behind (-5) or 40 ahead is kept.
            float distance = Vector3.Dot(obstacle.transform.position - frontPosition, forwardDirection);
            if (distance > 0 && distance < destroyDistance)
            {
                Destroy(obstacle);
            }
        }

       
    }

    
}
