/*
 * Follows the object tagged Player at a smoothed offset whose x part eases toward 4 during the
 * first three seconds after Awake. playerMotor is polled each frame: while the player lives the
 * camera tracks it, and once isFinished is set the follow target freezes. After death, with
 * playDeathMovement raised, the camera slides back to its Start position and then reloads the
 * active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraMotor : MonoBehaviour
{
    private Transform lookAt;
    public Vector3 originalOffset;
    public Vector3 startOffset;
    public Vector3 speedOffset;
    public Vector3 sloMoOffset;
    Vector3 cameraPos;
    private Vector3 refVel = Vector3.zero;
    public PlayerMotor playerMotor;
    private Vector3 cameraOriginalPos;
    private float startTime;
    Scene scene;
    public bool playDeathMovement;
    float stepMultiplier;

    private void Awake()
    {
        startTime = Time.time;
    }

    // Start is called before the first frame update
    void Start()
    {
        playDeathMovement = false;
        lookAt = GameObject.FindGameObjectWithTag("Player").transform;
        startOffset = transform.position - lookAt.position;
        speedOffset = transform.forward * 10f;
        sloMoOffset = transform.forward * 10f;
        cameraOriginalPos = transform.position;
        scene = SceneManager.GetActiveScene();        
    }

    // Update is called once per frame
    void Update()
    {
        // x drops 10 units per second and clamps at 4, which also sets originalOffset; e.g. an x
        // of 9 reaches 4 in 0.5 s, but an x of 40 only gets to about 10 in the window and stays
        // there.
        if ((Time.time < (startTime + 3.0f)))
        {
            if(startOffset.x > 4f)
            {
                startOffset.x -= 10f * Time.deltaTime;
            }
            else
            {
                startOffset.x = 4f;
                originalOffset = startOffset;
            }
        }

        if (!playerMotor.isDead)
        {
            //Normal position
            if (!playerMotor.isFinished)
            {
                cameraPos.z = lookAt.position.z + startOffset.z;
                cameraPos.x = lookAt.position.x + startOffset.x;
                cameraPos.y = lookAt.position.y + startOffset.y;
            }

            transform.position = Vector3.SmoothDamp(transform.position, cameraPos, ref refVel, 0.15f);

        }

        if (playDeathMovement && playerMotor.isDead)
        {

            if (transform.position != cameraOriginalPos)
            {
                // The multiplier climbs 25 per second to about 50, and step also grows with time
                // since Awake, so the return accelerates; MoveTowards lands exactly on the target
                // once step covers the gap, which lets the reload branch run.
                if (stepMultiplier < 50f)
                {
                    stepMultiplier += 25f * Time.deltaTime;
                }

                float step = ((Time.time - startTime) * stepMultiplier) * Time.deltaTime;
                transform.position = Vector3.MoveTowards(transform.position, cameraOriginalPos, step);
            }
            else
            {
                SceneManager.LoadScene(scene.name, LoadSceneMode.Single);
            }

        }
    }
}
