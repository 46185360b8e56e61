/*
 * Persistent audio manager: the first instance survives scene loads and later copies destroy
 * themselves. Update detects a scene change by name and picks clips by build index: 0 gets the
 * menu music, others get level music, and 10 and 20 get boss music. It then zeroes both volumes
 * and fades them in for one second, after which SetScoreVol pins the final volumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class DontDestroy : MonoBehaviour
{
    public static DontDestroy Instance;
    public static int currentArea;
    AudioSource sourceAmbience;
    public AudioSource sourceTrack;
    public AudioClip uiSoundTrack;
    public AudioClip levelSoundTrackMain;
    public AudioClip levelSoundTrackBoss;
    Scene scene;
    string currentSceneName;
    public static bool showLevelTitle;
    float startTime;

    private void Awake()
    {
        InstantiateDontDestroy();
        sourceAmbience = GetComponent<AudioSource>();
        scene = SceneManager.GetActiveScene();
        // The scene active at Awake is recorded here, so the change branch in Update only runs
        // after a later load.
        currentSceneName = scene.name;
        // Awake keeps running after a duplicate asks for its own destruction, so any copy that
        // awakes still resets showLevelTitle to true.
        showLevelTitle = true;
        sourceTrack.volume = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (currentSceneName != SceneManager.GetActiveScene().name)
        {
            scene = SceneManager.GetActiveScene();
            currentSceneName = scene.name;

            if (scene.buildIndex == 0)
            {
                sourceTrack.Play();

                sourceAmbience.clip = uiSoundTrack;
                sourceAmbience.Play();
            }

            if (scene.buildIndex > 0)
            {
                sourceTrack.Stop();

                sourceAmbience.clip = levelSoundTrackMain;
                sourceAmbience.Play();
            }

            // This runs after the index-above-0 branch, so for build indexes 10 and 20 the boss
            // clip replaces the main clip.
            if(scene.buildIndex == 10 || scene.buildIndex == 20)
            {
                sourceTrack.Stop();

                sourceAmbience.clip = levelSoundTrackBoss;
                sourceAmbience.Play();
            }

            startTime = Time.time;
            sourceAmbience.volume = 0f;
            sourceTrack.volume = 0f;
            StartCoroutine(SetScoreVol());
            
            
        }

        // startTime begins at 0, so this fade also runs during the first second after launch.
        if ((Time.time < (startTime + 1.0f)))
        {

            if (scene.buildIndex == 0)
            {
                // Menu track rises at 0.5 per second over one second, reaching about 0.5, and the
                // UI soundtrack at 1 per second; level music at 0.25 per second reaches about 0.25.
                sourceTrack.volume += 0.5f * Time.deltaTime;
                sourceAmbience.volume += Time.deltaTime;
            }
            else
            {
                sourceAmbience.volume += 0.25f * Time.deltaTime;
            }
            

        }


    }

    IEnumerator SetScoreVol()
    {
        // The wait is just past the one-second fade, so these fixed volumes overwrite whatever the
        // frame-rate-dependent fade reached.
        yield return new WaitForSeconds(1.1f);

        if (scene.buildIndex == 0)
        {
            sourceTrack.volume = 0.5f;
            sourceAmbience.volume = 1f;
        }
        else
        {
            sourceAmbience.volume = 0.25f;
        }
    }

    private void InstantiateDontDestroy()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
            currentArea = 0;
        }
        else if (this != Instance)
        {
            Destroy(gameObject);
        }
    }
}
