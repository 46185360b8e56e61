/*
 * Closing the achievements window hides it and shows the home page through the ShowWindows
 * component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AchievementsOptions : MonoBehaviour
{
    ShowWindows showWindows;

    void Awake()
    {
        showWindows = GetComponent<ShowWindows>();
    }

    public void OnClickCloseAchievementsButton()
    {
        showWindows.HideAchievementsWindow();
        showWindows.ShowHomePage();
    }
}
