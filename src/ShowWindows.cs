/*
 * Turns the windows of a menu or HUD on and off. Each Show or Hide method sets the active flag of
 * one referenced window; Scenes.cs fills the fields. A method whose field the scene left null
 * throws, for instance any method other than the pause pair on the HUD.
 */
using UnityEngine;

/// <summary>
/// Holds the windows of a menu or the HUD and shows or hides each one for the option scripts.
/// </summary>
public class ShowWindows : MonoBehaviour
{
    /// <summary>
    /// Set only by the start screen builder; the HUD leaves these null.
    /// </summary>
    public GameObject homePage;
    public GameObject levelSelectionWindow;
    public GameObject settingsWindow;
    public GameObject resetDataWindow;
    public GameObject creditsWindow;
    public GameObject achievementsWindow;
    public GameObject quitWindow;
    public GameObject background;
    /// <summary>
    /// Set only in levels, where it is the same object as the pause script's window.
    /// </summary>
    public GameObject pauseWindow;

    public void ShowHomePage()
    {
        homePage.SetActive(true);
    }

    public void HideHomePage()
    {
        homePage.SetActive(false);
    }

    public void ShowLevelSelectionWindow()
    {
        levelSelectionWindow.SetActive(true);
    }

    public void HideLevelSelectionWindow()
    {
        levelSelectionWindow.SetActive(false);
    }

    public void ShowSettingsWindow()
    {
        settingsWindow.SetActive(true);
    }

    public void HideSettingsWindow()
    {
        settingsWindow.SetActive(false);
    }

    public void ShowResetDataWindow()
    {
        resetDataWindow.SetActive(true);
    }

    public void HideResetDataWindow()
    {
        resetDataWindow.SetActive(false);
    }

    public void ShowCreditWindow()
    {
        creditsWindow.SetActive(true);
    }

    public void HideCreditsWindow()
    {
        creditsWindow.SetActive(false);
    }

    public void ShowAchievementsWindow()
    {
        achievementsWindow.SetActive(true);
    }

    public void HideAchievementsWindow()
    {
        achievementsWindow.SetActive(false);
    }

    public void ShowQuitWindow()
    {
        quitWindow.SetActive(true);
    }

    public void HideQuitWindow()
    {
        quitWindow.SetActive(false);
    }

    /// <summary>
    /// The background can only be hidden; no method shows it again.
    /// </summary>
    public void HideBackground()
    {
        background.SetActive(false);
    }

    public void ShowPauseWindow()
    {
        pauseWindow.SetActive(true);
    }

    public void HidePauseWindow()
    {
        pauseWindow.SetActive(false);
    }
}
