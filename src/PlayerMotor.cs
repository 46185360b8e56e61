/*
 * Drives an auto-running player that moves along +x at a per-level speed and must match its red or
 * yellow colour to the platforms it touches. Each frame, Update reads the two touch inputs and
 * builds verticalVel from jump and gravity rules. It then runs the timed speed-boost, slow-motion
 * and invincibility effects and finishes with a single CharacterController.Move. Collision and
 * trigger callbacks change colour, kill the player or count collectibles, and Update reads that
 * state on later frames. Colour exists only as the cloth renderer's material, so every colour test
 * compares material instance names. The speed and slow-motion effects shift
 * CameraMotor.startOffset, which is restored when they end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PlayerMotor : MonoBehaviour
{
    /// <summary>
    /// Per-level base speed. Start overwrites any Inspector value based on the selected level, and
    /// a speed boost always decays back to it.
    /// </summary>
    public float originalSpeed;
    public float speed;

    /// <summary>
    /// Vertical speed in units per second, positive upward. Update rebuilds it every frame from the
    /// jump and gravity rules and uses it as the y component of Move.
    /// </summary>
    private float verticalVel;

    public float jumpForce;
    public float gravity;
    public float fallMultiplier;
    public float lowJumpMultiplier;
    /// <summary>
    /// Set true on every grounded frame and spent by one mid-air jump, which gives one extra jump
    /// per airtime.
    /// </summary>
    bool canDoubleJump = false;

    private CharacterController controller;
    private Vector3 moveVector = Vector3.zero;

    public RightTouchInput rightTouch;

    /// <summary>
    /// jumpInput remembers that the touch was already down, so canJump is raised only on the press
    /// and not while holding. jumpHeld is the raw hold state used by the short-hop rule.
    /// </summary>
    bool jumpInput = false;
    bool jumpHeld = false;
    bool canJump = false;

    public LeftTouchInput leftTouch;
    bool canSwitchColor = false;

    /// <summary>
    /// Absolute Time.time at which invincibility ends. It is reset to 0 when a matching platform
    /// clears it, so the time check in the collision handler passes outside invincibility.
    /// </summary>
    float invincibilityTime;
    bool isInvincible = false;
    /// <summary>
    /// Frame counter for the end-of-star flicker; the material changes every sixth frame.
    /// </summary>
    int starFlick = 0;

    int collectibleStd = 0;
    int collectibleMed = 0;
    /// <summary>
    /// Crystal totals shown as the counter's denominator, indexed by selectedLevel - 1. Level 2
    /// reads entry 1, so its counter starts as 00/30.
    /// </summary>
    int[] crystalsInLevels = new int[]
        {0, 30, 40, 30, 40, 35, 40, 35, 35, 30, 30, 30, 35, 40, 30, 30, 25, 30, 30, 30, 30, 30, 30, 30, 30, 30, 40, 40, 30, 50, 30, 30, 40, 30, 40 };
    Text crystalCounter;
    Text medallionCounter;

    bool isSpeedPickupCollected = false;
    public float speedTime;
    float speedEaseTime;

    bool isSloMoPickupCollected = false;
    public float sloMoTime;
    float sloMoEaseTime;
    /// <summary>
    /// Armed by a slow-motion pickup and consumed by OnClickSloMoButton. The ramp in Update runs on
    /// isSloMoActivated.
    /// </summary>
    bool isSloMoButtonActive;
    public bool isSloMoActivated;

    public GameObject meshCloth;
    public Renderer rendererCloth;
    private Material charYellowMat;
    private Material charRedMat;
    private Material charStarMat;
    private Material charRedTempMat;
    private Material charYellowTempMat;

    [HideInInspector]
    public bool isFinished;
    [HideInInspector]
    public bool isOnFinishPlatform;
    [HideInInspector]
    public int starsOfLevel;
    [HideInInspector]
    public bool isDead;

    public GameObject levelCompleteWindow;
    public LevelFinishOptions levelFinishOptions;
    public CameraMotor cameraMotor;

    public Animator charAnimController;

    public Animator animatorSloMoButton;

    AudioSource playerSource;
    public AudioClip switchSound;

    public TrailRenderer redTrail;
    public TrailRenderer yellowTrail;

    public Text timerText;
    private float t;
    private string seconds;
    float startTime;

    bool isInAir;
    float snapshotSloMoTimeScale;
    public float doubleJumpStartTime;

    public GameObject airJumpParticles;
    public GameObject deathParticles;

    // Start is called before the first frame update
    void Start()
    {
        controller = GetComponent<CharacterController>();
        // Looked up from the main camera, replacing whatever was assigned in the Inspector.
        cameraMotor = Camera.main.gameObject.GetComponent<CameraMotor>();

        #region CrystalMedallionCounterRoutines
        // On level 1 the counter texts are not looked up.
        if (LevelSelectionOptions.selectedLevel != 1)
        {
            crystalCounter = GameObject.Find("CrystalCounterText").GetComponent<Text>();
            medallionCounter = GameObject.Find("MedallionCounterText").GetComponent<Text>();
            crystalCounter.text = "00" + "/" + crystalsInLevels[LevelSelectionOptions.selectedLevel - 1];
            medallionCounter.text = "0" + "/3";
        }
        #endregion

        #region Speed Routines
        // Levels 1-10 run at 30, 11-20 at 32.5, 21-30 at 35 and any higher level at 40. For level
        // 15 the first test fails and the second sets 32.5.
        if (LevelSelectionOptions.selectedLevel < 11)
        {
            originalSpeed = 30.0f;
        }
        else if (LevelSelectionOptions.selectedLevel < 21)
        {
            originalSpeed = 32.5f;
        }
        else if (LevelSelectionOptions.selectedLevel < 31)
        {
            originalSpeed = 35.0f;
        }
        else
        {
            originalSpeed = 40.0f;
        }
        speed = originalSpeed;
        #endregion

        #region Tick Routines
        isDead = false;
        isOnFinishPlatform = false;
        isSpeedPickupCollected = false;
        isSloMoButtonActive = false;
        isSloMoActivated = false;
        isInvincible = false;
        canSwitchColor = true;
        #endregion

        #region Material Routines
        // Loaded by name from a Resources folder. Red is applied first and the red trail is put on
        // top, so every run starts red.
        charRedMat = Resources.Load("Red", typeof(Material)) as Material;
        charYellowMat = Resources.Load("Yellow", typeof(Material)) as Material;
        charStarMat = Resources.Load("Mat_StarCharacter", typeof(Material)) as Material;
        charRedTempMat = Resources.Load("Mat_RedTempCharacter", typeof(Material)) as Material;
        charYellowTempMat = Resources.Load("Mat_YellowTempCharacter", typeof(Material)) as Material;
        rendererCloth.material = charRedMat;
        #endregion

        #region Trail Routines
        playerSource = GetComponent<AudioSource>();
        redTrail.sortingOrder = 2;
        yellowTrail.sortingOrder = 1;
        #endregion

        #region ChronometerRoutines
        startTime = Time.time;
        #endregion

        collectibleStd = 0;
        collectibleMed = 0;
        jumpInput = false;
        canJump = false;
        jumpHeld = false;
        starFlick = 0;
    }

    // Update is called once per frame
    void Update()
    {
        #region JumpCheck
        // rightTouch only reports whether the pointer is down; this block turns that into a
        // one-shot canJump on the press edge.
        if (rightTouch.Jump())
        {
            if (!jumpInput)
            {
                canJump = true;
                jumpInput = true;
            }
            jumpHeld = true;
        }
        else
        {
            jumpInput = false;
            jumpHeld = false;
        }
        // Once the air jump is spent, presses are discarded rather than left pending. Otherwise a
        // pending press would fire a jump on the landing frame.
        if(!canDoubleJump)
        {
            canJump = false;
        } 
        #endregion
        #region if (!isFinished && !isOnFinishPlatform)
        if (!isFinished && !isOnFinishPlatform)
        {
            // isGrounded reflects the previous Move, so this branch sees the ground one frame
            // after contact.
            if (controller.isGrounded)
            {
                canDoubleJump = true;
                // A small downward push on every grounded frame keeps the next Move touching the
                // ground, so isGrounded stays true. With gravity 20 at 60 fps the push is about
                // -0.33.
                verticalVel = -gravity * Time.deltaTime;

                if (canJump)
                {
                    verticalVel = jumpForce;
                    canJump = false;
                }
            }    
            else if (canDoubleJump && canJump)
            {
                canDoubleJump = false;
                canJump = false;
                verticalVel = jumpForce;
            }
            else if (verticalVel > 0 && !jumpHeld)
            {
                verticalVel -= gravity * lowJumpMultiplier * Time.deltaTime;
            }
            else if (verticalVel < 0)
            {
                verticalVel -= gravity * fallMultiplier * Time.deltaTime;
            }
            else
            {
                verticalVel -= gravity * Time.deltaTime;
            }
        }
        #endregion

        #region SpeedPickupRoutine
        // After the boost window ends, speed drops by originalSpeed per second until it reaches
        // base. From 60 at base 30 this takes about one second, and then speed is snapped to
        // exactly 30.
        if (isSpeedPickupCollected && Time.time > speedEaseTime)
        {
            if (speed <= originalSpeed)
            {
                speed = originalSpeed;

                isSpeedPickupCollected = false;

                // Undoes the camera shift only under normal time scale, the same condition under
                // which the pickup applied it.
                if(Time.timeScale == 1 && cameraMotor.startOffset != cameraMotor.originalOffset)
                {
                    cameraMotor.startOffset += cameraMotor.speedOffset;
                }
                
            }
            else
            {
                speed -= originalSpeed * Time.deltaTime;
            }
        }
        #endregion

        #region SloMoRoutine
        // Skipped while time scale is 0; otherwise the ramp's else-branch would set 0.5 and undo
        // the pause.
        if (isSloMoActivated && Time.timeScale != 0f)
        {
            // sloMoEaseTime is in scaled Time.time, which advances at half rate while slowed, so
            // the window lasts longer in real time than sloMoTime.
            if (Time.time < sloMoEaseTime)
            {
                if (Time.timeScale > 0.5f)
                {
                    // Time.deltaTime is scaled too, so the ramp slows as it goes. It may dip just
                    // below 0.5 for one frame before the else-branch snaps it to 0.5.
                    Time.timeScale -= 2f * Time.deltaTime;
                }
                else
                {
                    Time.timeScale = 0.5f;
                }
            }
            else
            {
                if (Time.timeScale < 1f)
                {
                    // Ramps back up by 50% per frame: 0.5, then 0.75, then 1.125. The next frame
                    // sets exactly 1 and ends slow motion.
                    Time.timeScale += .5f * Time.timeScale;
                }
                else
                {
                    Time.timeScale = 1f;
                    isSloMoActivated = false;

                    if(cameraMotor.startOffset != cameraMotor.originalOffset)
                    {
                        // Sets originalOffset outright rather than adding sloMoOffset back.
                        cameraMotor.startOffset = cameraMotor.originalOffset;
                    }                   
                }
            }
        }
        #endregion

        #region if (!isFinished && !isOnFinishPlatform)
        if (!isFinished && !isOnFinishPlatform)
        { 
            // Switches colour once per press: canSwitchColor blocks repeats while the touch is
            // held and re-arms on release.
            if (leftTouch.SwitchColorInput())
            {
                if (canSwitchColor)
                {
                    CSwitch();
                    canSwitchColor = false;
                }
            }
            else
            {
                canSwitchColor = true;
            };
 
        }
        #endregion

        #region StarPickupRoutine
        // Flickers during the last two seconds of a star. Every sixth frame the material steps
        // from star to red temp, then yellow temp, then red temp again, and so on.
        if (isInvincible && Time.time > invincibilityTime - 2)
        {
            if (starFlick == 5)
            {
                // A renderer's own material copy is named with the " (Instance)" suffix, which is
                // why every material test compares against it.
                if (rendererCloth.material.name == "Mat_StarCharacter (Instance)")
                {
                    rendererCloth.material = charRedTempMat;
                }
                else if (rendererCloth.material.name == "Mat_RedTempCharacter (Instance)")
                {
                    rendererCloth.material = charYellowTempMat;
                }
                else
                {
                    rendererCloth.material = charRedTempMat;
                }

                starFlick = 0;
                print(rendererCloth.material.name);
            }
            else
            {
                starFlick++;
            }
        }
        #endregion

        #region FinishBlockRoutine
        // Forces normal time and drops any armed or running slow motion on every frame spent on
        // the finish platform.
        if (isOnFinishPlatform)
        {
            Time.timeScale = 1f;
            isSloMoActivated = false;
            isSloMoButtonActive = false;
        };
        #endregion

        #region AnimationRoutine

        // On a ground-jump frame isGrounded still holds from the previous Move, so the restart
        // below is reached only by the mid-air jump. That frame is the only airborne one where
        // verticalVel equals jumpForce exactly.
        if (controller.isGrounded)
        {        
            charAnimController.Play("Running");
        }
        else
        {
            charAnimController.Play("Jump");
            
            if(verticalVel == jumpForce)
            {
                charAnimController.Play("Jump", -1, 0.0f);

                if (verticalVel == jumpForce)
                {
                    // Deactivating first lets the particle object restart at the player's current
                    // position on each air jump.
                    airJumpParticles.SetActive(false);
                    airJumpParticles.transform.position = transform.position;
                    airJumpParticles.SetActive(true);
                }

            }
        }
        #endregion

        #region isFinished
        // Finishing overrides the animation chosen above with Idle and stops movement; death only
        // stops movement.
        if (isFinished)
        {
            moveVector = Vector3.zero;
            charAnimController.Play("Idle");
        }
        else if (isDead)
        {
            moveVector = Vector3.zero;
        }
        else
        {
            // Horizontal speed is constant along +x, and the zero z component leaves depth
            // unchanged.
            moveVector = new Vector3(x: speed, verticalVel, z: 0);
        }
        #endregion
        // Scaling by deltaTime makes slow motion slow the run as well as the jump.
        controller.Move(moveVector * Time.deltaTime);
    }

    #region OnControllerColliderHit
    /// <summary>
    /// Touching a platform of the opposite colour kills the player. A matching platform ends
    /// invincibility once its timer has run out, restoring the plain material and its trail.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if(hit.collider.CompareTag("Red Platform"))
        {
            // The star and temp materials match neither colour name, so these colour deaths never
            // fire while invincible.
            if(rendererCloth.material.name == "Yellow (Instance)")
            {
                Death();
            }
            else
            {
                if(Time.time > invincibilityTime)
                {
                    rendererCloth.material = charRedMat;
                    redTrail.sortingOrder = 2;
                    yellowTrail.sortingOrder = 1;
                    invincibilityTime = 0.0f;
                    isInvincible = false;
                }
    
            }
          
        }
        if (hit.collider.CompareTag("Yellow Platform"))
        {
            if (rendererCloth.material.name == "Red (Instance)")
            {
                Death();
            }
            else
            {
                if (Time.time > invincibilityTime)
                {
                    rendererCloth.material = charYellowMat;
                    redTrail.sortingOrder = 1;
                    yellowTrail.sortingOrder = 2;
                    invincibilityTime = 0.0f;
                    isInvincible = false;
                }
            }
        }

        // Kills regardless of colour or invincibility.
        if (hit.collider.CompareTag("Black Platform"))
        {
            Death();
        }

        // Arrival here freezes input and slow motion in Update, but a yellow player still dies on
        // this platform.
        if(hit.collider.CompareTag("Finish Platform"))
        {
            if(!isOnFinishPlatform)
            {
                isOnFinishPlatform = true;
            }

            if(rendererCloth.material.name == "Yellow (Instance)")
            {
                Death();
            }        
        }

        // Hands the crystal and medallion counts to LevelFinishOptions. Clearing
        // isOnFinishPlatform leaves isFinished to block input and zero movement.
        if(hit.gameObject.CompareTag("FinishBlock"))
        {
            isFinished = true;
            levelFinishOptions.OnLevelFinish(collectibleStd, collectibleMed);
            isOnFinishPlatform = false;

        }
    }
    #endregion

    void OnTriggerEnter(Collider other)
    {
        #region Other Triggers
        // Doubles the base speed rather than the current speed, so a second pickup during a boost
        // only moves the decay start to speedTime seconds from now.
        if (other.gameObject.CompareTag("Speed Pickup"))
        {
            isSpeedPickupCollected = true;
            speedEaseTime = speedTime + Time.time;
            speed = originalSpeed * 2;
            other.gameObject.SetActive(false);

            if (Time.timeScale == 1)
            {
                cameraMotor.startOffset -= cameraMotor.speedOffset;
            }
        }

        // Only arms the button; slow motion starts when OnClickSloMoButton runs.
        if (other.gameObject.CompareTag("SloMo Pickup"))
        {
            isSloMoButtonActive = true;
            animatorSloMoButton.Play("anim_SloMo_Activate");
            other.gameObject.SetActive(false);
        }

        // These zones set time scale directly, outside the slow-motion ramp.
        if (other.gameObject.CompareTag("SloMo Trigger On"))
        {
            Time.timeScale = 0.5f;
        }

        if (other.gameObject.CompareTag("SloMo Trigger Off"))
        {
            Time.timeScale = 1f;
        }

        if (other.gameObject.CompareTag("CollectibleStd"))
        {         
            // Disabling the trigger collider stops the same collectible from counting twice. D2
            // pads to two digits, so 7 crystals show as 07/30 on a 30-crystal level.
            other.enabled = false;
            collectibleStd++;
            crystalCounter.text = collectibleStd.ToString("D2") + "/" + crystalsInLevels[LevelSelectionOptions.selectedLevel - 1].ToString();
        }

        if (other.gameObject.CompareTag("CollectibleMed"))
        {           
            other.enabled = false;
            collectibleMed++;
            medallionCounter.text = collectibleMed.ToString() + "/3";
        }
 
        if (other.gameObject.CompareTag("Rainbow Gate"))
        {
            other.enabled = false;
            CSwitch();          
        }

        // A gate forces its colour: only a player of the other colour changes, but the switch
        // sound plays either way.
        if(other.gameObject.CompareTag("Red Gate"))
        {
            other.enabled = false;
            if (rendererCloth.material.name == "Yellow (Instance)")
            {
                rendererCloth.material = charRedMat;
                SwitchTrail();
            }
            playerSource.PlayOneShot(switchSound);
        }

        if (other.gameObject.CompareTag("Yellow Gate"))
        {
            other.enabled = false;
            if (rendererCloth.material.name == "Red (Instance)")
            {
                rendererCloth.material = charYellowMat;
                SwitchTrail();
            }
            playerSource.PlayOneShot(switchSound);
        }

        if (other.gameObject.CompareTag("Star Pickup"))
        {
            // Ten seconds of invincibility; the flicker in Update starts at eight.
            invincibilityTime = Time.time + 10f;
            isInvincible = true;
            rendererCloth.material = charStarMat;
        } 
        #endregion
    }

    #region Death()
    private void Death()
    {
        deathParticles.transform.position = transform.position;
        deathParticles.SetActive(true);

        // Restoring time scale to 1 makes DeathDelay's scaled WaitForSeconds last 1.5 real
        // seconds. Setting isDead zeroes movement from the next Update.
        Time.timeScale = 1f;
        meshCloth.SetActive(false);
        isDead = true;

        StartCoroutine(DeathDelay());
    }
    #endregion

    #region DeathDelay Coroutine
    IEnumerator DeathDelay()
    {
        yield return new WaitForSeconds(1.5f);

        // After the delay the camera is told to play its death move.
        cameraMotor.playDeathMovement = true;
    }
    #endregion
  
    private void CSwitch()
    {
        // Ignored once dead.
        if(!isDead)
        {
            if (rendererCloth.material.name == "Red (Instance)")
            {
                rendererCloth.material = charYellowMat;
            }
            else if (rendererCloth.material.name == "Yellow (Instance)")
            {
                rendererCloth.material = charRedMat;
            }

            playerSource.PlayOneShot(switchSound);

            SwitchTrail();
        }  
    }

    /// <summary>
    /// Order 2 draws in front of order 1, so swapping the values puts the other colour's trail on
    /// top. It toggles without reading the material, so callers must pair it with a colour change.
    /// </summary>
    private void SwitchTrail()
    {
        if (redTrail.sortingOrder == 2)
        {
            redTrail.sortingOrder = 1;
            yellowTrail.sortingOrder = 2;
        }
        else
        {
            redTrail.sortingOrder = 2;
            yellowTrail.sortingOrder = 1;
        }
    }

    #region OnClickSloMoButton()
    public void OnClickSloMoButton()
    {
        // Consumes the armed button once. The camera shifts by sloMoOffset only when speed is not
        // boosted above base, and Update restores originalOffset when slow motion ends.
        if(isSloMoButtonActive)
        {
            animatorSloMoButton.Play("anim_SloMo_Deactivate");
            isSloMoButtonActive = false;
            sloMoEaseTime = sloMoTime + Time.time;
            isSloMoActivated = true;
            if(speed <= originalSpeed)
            {
                cameraMotor.startOffset -= cameraMotor.sloMoOffset;
            }
            
        }
    }
    #endregion
}
