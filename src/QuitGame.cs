/*
 * Handles the quit confirmation window: confirming exits the application, while cancelling swaps
 * the quit window back for the home page through the ShowWindows component on the same object.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour
{
    private ShowWindows showWindows;

    #region Awake()
    private void Awake()
    {
        showWindows = GetComponent<ShowWindows>();
    }
    #endregion

    #region OnClickQuitButton()
    public void OnClickQuitButton()
    {
        Application.Quit();
    }
    #endregion

    #region OnClickCancelButton()
    public void OnClickCancelButton()
    {
        showWindows.HideQuitWindow();
        showWindows.ShowHomePage();
    }
    #endregion

}
