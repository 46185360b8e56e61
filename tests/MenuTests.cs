/*
 * Exercises the start screen menu with scripted clicks, drags and waits, checking which windows
 * open and close, where Back and Exit land, and what the settings and reset options change.
 * Progress is written with Save as level and star pairs, then the menu is rebuilt through Reload.
 * This lets tests check the star totals, unlock thresholds, requirement texts and map page that
 * level selection derives from that data. Other tests check which level and area a level button
 * loads, and that the menu music object survives scene loads as a single instance.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Loading the start screen again rebuilds the menu, so it can read saved progress or show what
    /// persists across a load.
    /// </summary>
    static void Reload()
    {
        SceneManager.LoadScene("_Start_Screen");
    }

    [Fact]
    public void HomeButtonsOpenTheirWindowsAndPlayReloadsProgress()
    {
        foreach ((string button, string window, string back) in new[] { ("Settings", "SettingsWindow", "CloseSettings"), ("Achievements", "AchievementsWindow", "CloseAchievements"), ("Quit", "QuitWindow", "QuitNo") })
        {
            Run("click " + button);
            Assert.True(Find(window).activeSelf);
            Assert.False(Find("HomePage").activeSelf);
            Run("click " + back);
        }
        Save((1, 4));
        // Clearing the in-memory stars first means the 4 read back can only come from Play
        // reloading the saved progress.
        Array.Clear(DataManager.starsOfLevel);
        Run("click Play");
        Assert.True(Find("LevelSelectionWindow").activeSelf);
        Assert.Equal(4, DataManager.starsOfLevel[0]);
    }

    [Fact]
    public void BackFromALevelTheMenuOpensOnLevelSelection()
    {
        Run("click Play", "click Level01", "click PauseButton", "click Exit", "wait 0.1");

        Assert.Equal("_Start_Screen", SceneManager.GetActiveScene().name);
        Assert.True(Find("LevelSelectionWindow").activeSelf);
        Assert.False(Find("HomePage").activeSelf);
    }

    [Fact]
    public void AchievementsCloseToTheHomePage()
    {
        Run("click Achievements", "click CloseAchievements");

        Assert.False(Find("AchievementsWindow").activeSelf);
        Assert.True(Find("HomePage").activeSelf);
    }

    [Fact]
    public void QuitNoReturnsHomeAndQuitYesQuits()
    {
        Run("click Quit", "click QuitNo");
        Assert.True(Find("HomePage").activeSelf);
        Assert.False(Engine.Quitting);

        Run("click Quit", "click QuitYes");
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void SoundTogglesMuteTheMixerAreSavedAndRestored()
    {
        Run("click Settings", "click MusicOff", "click SFXOff");
        // Turning a channel off sets its mixer parameter to -80, and turning it on sets it to 0.
        // The choice is also written to PlayerPrefs under the same key.
        Get<SettingsOptions>("Canvas").masterMixer.GetFloat("sfxVol", out float sfx);
        Assert.Equal(-80f, sfx);
        Assert.Equal(-80f, PlayerPrefs.GetFloat("scoreVol"));
        Run("click MusicOn");
        Get<SettingsOptions>("Canvas").masterMixer.GetFloat("scoreVol", out float music);
        Assert.Equal(0f, music);
        Assert.Equal(0f, PlayerPrefs.GetFloat("scoreVol"));

        // After a reload the toggles must reflect the saved choices: music back on, SFX off.
        Reload();
        Run("wait 0.1");
        Assert.True(Get<Toggle>("MusicOn").isOn);
        Assert.True(Get<Toggle>("SFXOff").isOn);
        Assert.False(Get<Toggle>("SFXOn").isOn);
    }

    [Fact]
    public void CreditsOpenFromSettingsAndCloseBackToIt()
    {
        Run("click Settings", "click Credits");
        Assert.True(Find("CreditsWindow").activeSelf);
        Assert.False(Find("SettingsWindow").activeSelf);

        Run("click CloseCredits");
        Assert.False(Find("CreditsWindow").activeSelf);
        Assert.True(Find("SettingsWindow").activeSelf);
    }

    [Fact]
    public void ResetYesClearsProgressAndClosingSettingsReloadsOnTheHomePage()
    {
        Save((1, 4));
        // ResetNo must leave the save file in place and return to the settings window.
        Run("click Play", "click CloseLevelSelection", "click Settings", "click ResetProgress", "click ResetNo");
        Assert.True(System.IO.File.Exists(SaveFile));
        Assert.True(Find("SettingsWindow").activeSelf);

        GameObject canvas = Find("Canvas");
        Run("click ResetProgress", "click ResetYes");
        Assert.False(System.IO.File.Exists(SaveFile));
        Assert.Equal(0, DataManager.starsOfArea[0]);
        Run("click CloseSettings", "wait 0.1");
        // A new Canvas instance shows that closing settings after a reset reloaded the scene,
        // which then opens on the home page.
        Assert.NotSame(canvas, Find("Canvas"));
        Assert.True(Find("HomePage").activeSelf);
        Assert.False(Find("LevelSelectionWindow").activeSelf);
    }

    [Fact]
    public void LevelSelectionShowsUnlocksTotalsRequirementsAndMapPosition()
    {
        // Three levels are saved with 4 stars each, and the area total shows 9 out of 30. Only
        // levels up to 4 are unlocked, and the map sits on its first page at x 935.
        Save((1, 4), (2, 4), (3, 4));
        Reload();
        Run("click Play");

        Assert.Equal("Collect 10 Stars to unlock Next Level!", Text("ReqStars1"));
        Assert.Equal("Collect 23 Stars from Previous Map!", Text("ReqStars2"));
        Assert.Equal("<color=#FFD687FF>9</color> / 30", Text("TotalStars1"));
        Assert.True(Get<Button>("Level04").interactable);
        Assert.False(Get<Button>("Level05").interactable);
        Assert.Equal(935f, Get<RectTransform>("FullMap").anchoredPosition.x);

        Save((4, 4), (5, 4), (6, 4), (7, 4), (8, 4));
        Reload();
        // With levels 1 to 8 saved, leaving level 11 returns to level selection on the second page
        // at x -935, with that page's requirement texts.
        Run("click Play", "click Level11", "click PauseButton", "click Exit", "wait 0.1");
        Assert.Equal("Collect 30 Stars to complete the Map!", Text("ReqStars1"));
        Assert.Equal("Collect 2 stars to unlock Next Level!", Text("ReqStars2"));
        Assert.Equal(-935f, Get<RectTransform>("FullMap").anchoredPosition.x);
    }

    [Fact]
    public void CheckUnlockedLevelsFollowsTheAreaThresholds()
    {
        LevelSelectionOptions levels = Get<LevelSelectionOptions>("Canvas");
        // Each row gives the stars of the three areas, then the expected unlocked level count, the
        // stars needed for the next level, and the unlocked area count. For example, 3 stars in
        // area one unlock 2 levels and need 5 for the next. 23 and 21 stars open a second area and
        // 19 levels.
        foreach ((int[] areas, int unlocked, int required, int unlockedAreas) in new[]
        {
            (new[] { 2, 0, 0 }, 1, 3, 1), (new[] { 3, 0, 0 }, 2, 5, 1), (new[] { 20, 0, 0 }, 9, 21, 1),
            (new[] { 22, 0, 0 }, 10, 21, 1), (new[] { 23, 21, 0 }, 19, 22, 2), (new[] { 23, 25, 24 }, 30, 22, 3),
        })
        {
            Array.Copy(areas, DataManager.starsOfArea, 3);
            levels.CheckUnlockedLevels();
            Assert.Equal((unlocked, required, unlockedAreas), (LevelSelectionOptions.unlockedLevels, LevelSelectionOptions.reqStarsForNextLevel, LevelSelectionOptions.unlockedAreas));
        }
    }

    [Fact]
    public void LevelButtonsLockBlinkAndFillBonusConnectorsFromAreaTotals()
    {
        // Levels 1 to 15 are saved at 4 stars each and level 16 at 2. Level selection then unlocks
        // up to level 18 and fills the bonus connectors from the area totals.
        Save(Enumerable.Range(1, 15).Select(level => (level, 4)).Append((16, 2)).ToArray());
        Reload();
        Run("click Play");

        Assert.True(Get<Button>("Level18").interactable);
        Assert.False(Get<Button>("Level19").interactable);
        // The second grandchild of a level button blinks only on the newest unlocked level, and a
        // locked level's first child is hidden.
        Assert.False(Find("Level16").transform.GetChild(0).GetChild(1).gameObject.activeSelf);
        Assert.True(Find("Level17").transform.GetChild(0).GetChild(1).gameObject.activeSelf);
        Assert.False(Find("Level19").transform.GetChild(0).gameObject.activeSelf);

        Transform bonus = Find("Level31").transform.GetChild(0);
        Assert.True(Get<Button>("Level31").interactable);
        Assert.True(bonus.GetChild(1).gameObject.activeSelf);
        // The first bonus level is unlocked, with its outer connector full and its inner connector
        // at 0.6. The next bonus level stays locked, with partial inner fill and an empty outer
        // one.
        Assert.Equal((1f, 0.6f), (bonus.GetComponent<Image>().fillAmount, bonus.GetChild(0).GetComponent<Image>().fillAmount));
        Assert.False(Get<Button>("Level32").interactable);
        Assert.Equal(0.093f * 2, Find("Level32").transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount, 5);
        Assert.Equal(0f, Find("Level32").transform.GetChild(0).GetComponent<Image>().fillAmount);
        Assert.Equal(0f, Find("Level33").transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void ChoosingALevelLoadsItAndRecordsItsAreaAndCloseReturnsHome()
    {
        Run("click Play", "click CloseLevelSelection");
        Assert.True(Find("HomePage").activeSelf);
        Assert.False(LevelFinishOptions.backFromGame);

        // Main levels map to areas in bands of ten (10 is area 1, 11 is 2, 21 is 3), while bonus
        // levels 31, 33 and 34 map to areas 1, 2 and 3.
        foreach ((int level, int area) in new[] { (10, 1), (11, 2), (21, 3), (31, 1), (33, 2), (34, 3) })
        {
            Reload();
            Engine.Frame(() => Get<LevelSelectionOptions>("Canvas").OnClickLevelButton(level));
            // The scene name pads the level number to two digits, and the build index equals the
            // level number.
            Assert.Equal(("Level_" + level.ToString("D2"), level), (SceneManager.GetActiveScene().name, SceneManager.GetActiveScene().buildIndex));
            Assert.Equal(area, DontDestroy.currentArea);
        }
    }

    [Fact]
    public void LevelGridSnapsToTheNearestPageAndShowsItsArea()
    {
        // A 600 unit drag snaps the grid to the second page at -935, which shows area 2 of 4 with
        // its own star total and requirement.
        Run("click Play", "drag -600", "wait 1");
        Assert.Equal(-935f, Get<RectTransform>("Panel").anchoredPosition.x, 1);
        Assert.Equal("<color=#8F8274FF>2</color> / 4", Text("AreaNum"));
        Assert.Equal("<color=#8F8274FF>0</color> / 30", Text("AreaStars"));
        Assert.Equal("Collect 23 Stars from Area 1!", Text("AreaReqStars"));

        // A longer drag reaches the fourth page, an area of 15 stars whose text asks for all stars
        // to unlock the bonus levels.
        Run("drag -1900", "wait 1");
        Assert.Equal("<color=#8F8274FF>4</color> / 4", Text("AreaNum"));
        Assert.Equal("<color=#8F8274FF>0</color> / 15", Text("AreaStars"));
        Assert.Equal("Collect all Stars to unlock Bonus Levels!", Text("AreaReqStars"));
    }

    [Fact]
    public void MenuMusicFadesInAndReloadsKeepOneMusicObject()
    {
        Run("wait 1.5");
        AudioSource track = Get<AudioSource>("Track");
        Assert.Equal(("UiSoundTrack", true), (Get<AudioSource>("GameManager").clip.name, Get<AudioSource>("GameManager").isPlaying));
        Assert.Equal("MenuTrack", track.clip.name);
        // After 1.5 s the menu track has faded up to between 0.45 and 0.5.
        Assert.InRange(track.volume, 0.45f, 0.5f);

        Reload();
        Run("wait 0.1");
        // A reload must not add a second GameManager, and the Track source must be the same
        // instance as before.
        Assert.Single(Engine.Objects, o => o.name == "GameManager");
        Assert.Same(track, Get<AudioSource>("Track"));
    }

    [Fact]
    public void DemoLoadSceneLoadsItsNamedSceneAndIgnoresAnEmptyName()
    {
        Demo_LoadScene demo = new GameObject("Demo", typeof(Demo_LoadScene)).GetComponent<Demo_LoadScene>();
        // With no scene name set, LoadScene leaves the start screen active.
        demo.LoadScene();
        Assert.Equal("_Start_Screen", SceneManager.GetActiveScene().name);

        demo.scene = "Level_01";
        Engine.Frame(demo.LoadScene);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }
}
