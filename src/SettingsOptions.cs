/*
 * Drives the settings window. It opens and closes the credits and reset-progress windows through
 * ShowWindows, mirrors the saved music and effect volumes onto paired on/off toggles, and writes
 * toggle changes to both the audio mixer and PlayerPrefs. A completed reset, flagged by ResetData
 * through isReset, turns closing settings into a reload of the scene captured in Awake.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsOptions : MonoBehaviour
{
    private ShowWindows showWindows;

    public Animator animatorSettings;

    public Toggle toggleMusicOn;
    public Toggle toggleMusicOff;
    public Toggle toggleSFXOn;
    public Toggle toggleSFXOff;

    public AudioMixer masterMixer;

    Scene scene;

    [HideInInspector]
    public bool isReset;

    #region Awake()
    private void Awake()
    {
        showWindows = GetComponent<ShowWindows>();

        // Captured once here, so a reload after a reset targets the scene this component started
        // in.
        scene = SceneManager.GetActiveScene();
        isReset = false;
        toggleMusicOn.isOn = true;
    }
    #endregion

    #region Start()
    private void Start()
    {
        // A missing key reads as 0, so a first run shows music and effects on. Any other saved
        // value, such as the -80 written by the toggle handlers, shows off.
        if(PlayerPrefs.GetFloat("scoreVol") == 0)
        {
            toggleMusicOn.isOn = true;
            toggleMusicOff.isOn = false;
        }
        else
        {
            toggleMusicOn.isOn = false;
            toggleMusicOff.isOn = true;
        }

        if (PlayerPrefs.GetFloat("sfxVol") == 0)
        {
            toggleSFXOn.isOn = true;
            toggleSFXOff.isOn = false;
        }
        else
        {
            toggleSFXOn.isOn = false;
            toggleSFXOff.isOn = true;
        }
    }
    #endregion

    #region OnClickCloseSettingsButton()
    public void OnClickCloseSettingsButton()
    {
        if (isReset)
        {
            DontDestroy.currentArea = 0;
            // LoadScene completes on a later frame, so the flag reset below still runs.
            SceneManager.LoadScene(scene.name);
            isReset = false;
        }
        else
        {
            showWindows.HideSettingsWindow();
            showWindows.ShowHomePage();
        }  
    }
    #endregion

    #region OnClickResetProgressButton()
    public void OnClickResetProgressButton()
    {
        showWindows.HideSettingsWindow();
        showWindows.ShowResetDataWindow();
    }
    #endregion

    #region OnClickCreditsButton()
    public void OnClickCreditsButton()
    {
        showWindows.HideSettingsWindow();
        showWindows.ShowCreditWindow();
    }
    #endregion

    #region OnClickCloseCreditsButton()
    public void OnClickCloseCreditsButton()
    {
        showWindows.HideCreditsWindow();
        showWindows.ShowSettingsWindow();
    }
    #endregion

    #region OnClickMusicToggle
    public void OnClickMusicToggleButton()
    {
        if(toggleMusicOn.isOn == false)
        {
            // The mixer's exposed parameter and the PlayerPrefs key share the name scoreVol. -80
            // dB is the mixer's floor and 0 dB is full level, and Start maps these saved values
            // back onto the toggles.
            masterMixer.SetFloat("scoreVol", -80f);
            PlayerPrefs.SetFloat("scoreVol", -80);
        }
        else if (toggleMusicOn.isOn == true)
        {
            masterMixer.SetFloat("scoreVol", 0);
            PlayerPrefs.SetFloat("scoreVol", 0);
        }
    }
    #endregion

    #region OnClickSFXToggle
    public void OnClickSFXToggleButton()
    {
        if (toggleSFXOn.isOn == false)
        {
            // Same scheme as music, using the sfxVol parameter and key.
            masterMixer.SetFloat("sfxVol", -80f);
            PlayerPrefs.SetFloat("sfxVol", -80);
        }
        else if (toggleSFXOn.isOn == true)
        {
            masterMixer.SetFloat("sfxVol", 0);
            PlayerPrefs.SetFloat("sfxVol", 0);
        }
    }
    #endregion
}
