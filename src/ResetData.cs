/*
 * Handles the reset-progress confirmation. Yes clears saved data through DataManager, no does not,
 * and both close the confirmation and reopen settings.
 */
using UnityEngine;

public class ResetData : MonoBehaviour
{
    private ShowWindows showWindows;
    private SettingsOptions settingOptions;
    [HideInInspector]
    public UIStarsOfLevels uiStarsOfLevels;

    #region Awake()
    private void Awake()
    {
        showWindows = GetComponent<ShowWindows>();
        settingOptions = GetComponent<SettingsOptions>();
    }
    #endregion

    #region OnClickYesButton()
    public void OnClickYesButton()
    {
        DataManager.ResetData();
        
        showWindows.HideResetDataWindow();
        showWindows.ShowSettingsWindow();

        // Flags SettingsOptions so that closing settings reloads the scene instead of returning to
        // the home page.
        settingOptions.isReset = true;
    }
    #endregion

    #region OnClickNoButton()
    public void OnClickNoButton()
    {
        showWindows.HideResetDataWindow();
        showWindows.ShowSettingsWindow();
    }
    #endregion
}
