/*
 * Home page buttons that swap windows through ShowWindows; Start jumps straight to level selection
 * when DontDestroy.currentArea is above 0.
 */
using UnityEngine;

public class HomeOptions : MonoBehaviour
{
    ShowWindows showWindows;

    private void Awake()
    {
        showWindows = GetComponent<ShowWindows>();
    }

    // Start is called before the first frame update
    void Start()
    {
        if (DontDestroy.currentArea > 0)
        {
            showWindows.HideHomePage();
            showWindows.ShowLevelSelectionWindow();
        }
    }

    public void OnClickSettingsButton()
    {
        showWindows.HideHomePage();
        showWindows.ShowSettingsWindow();
    }

    public void OnClickPlayButton()
    {
        // Reloading here makes the static star arrays match the save file before level selection
        // is shown.
        DataManager.LoadData();

        showWindows.HideHomePage();
        showWindows.ShowLevelSelectionWindow();
    }

    public void OnClickAchievementsButton()
    {
        showWindows.HideHomePage();
        showWindows.ShowAchievementsWindow();
    }

    public void OnClickQuitButton()
    {
        showWindows.HideHomePage();
        showWindows.ShowQuitWindow();
    }

}
