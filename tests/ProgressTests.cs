/*
 * Drives levels through scripted Run commands (enter, hit, click, wait) and then asserts on
 * animator states, audio sources, UI text, time scale, player speed, materials and saved stars.
 * Each test first opens a level with Play or through menu clicks. The waits between commands let
 * timed effects such as fades, eases, flickers and stamps move forward before the checks run.
 * Tests read shared state, namely Time.timeScale, DataManager.starsOfLevel and the save file.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : GameTest
{
    /// <summary>
    /// Unity copies a material per renderer when material is read, which is why the expected names
    /// end in " (Instance)".
    /// </summary>
    static string Cloth => Get<Renderer>("Cloth").material.name;

    [Fact]
    public void CrystalsAndMedallionsCountOnceWithTheirChimesAndAnimations()
    {
        Play(2);
        Run("wait 0.45");
        Assert.Equal("anim_Crystal_Active", Get<Animator>("Crystal01").state);
        Assert.Null(Get<Animator>("Crystal02").state);
        Assert.Equal("00/30", Text("CrystalCounterText"));

        // Crystal01 is entered twice but counts once, so two distinct crystals give 02/30.
        Run("enter Crystal01", "enter Crystal01", "enter Crystal04");
        Assert.Equal("02/30", Text("CrystalCounterText"));
        Assert.Equal((1.15f, true, "anim_Crystal_Collected"), (Get<AudioSource>("Crystal01").pitch, Get<AudioSource>("Crystal01").isPlaying, Get<Animator>("Crystal01").state));
        // The last argument compares the float pitch to five decimal places rather than exactly.
        Assert.Equal(1.6f, Get<AudioSource>("Crystal04").pitch, 5);

        Run("enter Medallion2", "enter Medallion2");
        Assert.Equal("1/3", Text("MedallionCounterText"));
        Assert.Equal(("anim_Medallion_Collected", true), (Get<Animator>("Medallion2").state, Get<AudioSource>("Medallion2").isPlaying));
    }

    [Fact]
    public void SpeedPickupDoublesTheSpeedPullsTheCameraAndEasesBack()
    {
        Play(1);
        Run("wait 3.1");
        CameraMotor camera = Get<CameraMotor>("Main Camera");
        Run("enter SpeedPickup");
        // 60 is double the resting speed of 30 that the player returns to by the later checks.
        Assert.Equal(60f, Get<PlayerMotor>("Player").speed);
        Assert.False(Find("SpeedPickup").activeSelf);
        Assert.Equal(camera.originalOffset - camera.speedOffset, camera.startOffset);

        Run("wait 3.5");
        // After 3.5 seconds the speed is still easing, so it sits strictly between resting and
        // boosted.
        Assert.InRange(Get<PlayerMotor>("Player").speed, 30f, 59f);
        Run("wait 1");
        Assert.Equal(30f, Get<PlayerMotor>("Player").speed);
        Assert.Equal(camera.originalOffset, camera.startOffset);
    }

    [Fact]
    public void SloMoButtonWorksOnceArmedAndTriggersSetTheTimeScale()
    {
        Play(1);
        // Before SloMoPickup arms the button, a click leaves the time scale at 1.
        Run("click SloMoButton", "wait 0.5");
        Assert.Equal(1f, Time.timeScale);

        Run("enter SloMoPickup");
        Assert.Equal("anim_SloMo_Activate", Get<Animator>("SloMoButton").state);
        Run("click SloMoButton", "wait 0.5");
        Assert.Equal(("anim_SloMo_Deactivate", 0.5f), (Get<Animator>("SloMoButton").state, Time.timeScale));
        // The slow motion from the button lasts under six seconds before the scale is back at 1.
        Run("wait 6");
        Assert.Equal(1f, Time.timeScale);

        // The SloMoOn and SloMoOff triggers set the scale directly, without the button.
        Run("enter SloMoOn");
        Assert.Equal(0.5f, Time.timeScale);
        Run("enter SloMoOff");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void StarPickupMakesThePlayerInvincibleThenFlickersAndAPlatformEndsIt()
    {
        Play(1);
        // Hitting YellowPlatform here does not kill the player, though the same hit at the end
        // does.
        Run("enter StarPickup", "hit YellowPlatform");
        Assert.Equal("Mat_StarCharacter (Instance)", Cloth);
        Assert.False(Find("StarPickup").activeSelf);
        Assert.False(Get<PlayerMotor>("Player").isDead);

        Run("wait 8.2");
        // By 8.2 seconds the cloth flickers between two temporary materials, so either one is
        // accepted.
        Assert.Contains(Cloth, new[] { "Mat_RedTempCharacter (Instance)", "Mat_YellowTempCharacter (Instance)" });
        // A red hit during the flicker does not apply Red yet; one two seconds later does.
        Run("hit RedPlatform");
        Assert.NotEqual("Red (Instance)", Cloth);
        Run("wait 2", "hit RedPlatform");
        Assert.Equal("Red (Instance)", Cloth);
        Run("hit YellowPlatform");
        Assert.True(Get<PlayerMotor>("Player").isDead);
    }

    [Fact]
    public void FinishingLevelOneStampsThreeStarsSavesAndOpensLevelTwo()
    {
        Run("click Play", "click Level01", "wait 0.5", "hit FinishPlatform");
        Assert.True(Find("Base1").activeSelf);
        Assert.False(Find("Burst1").activeSelf);

        // Output returns the text the commands produced, which is used to check stamp order and
        // the victory sound.
        string sounds = Output("hit FinishBlock", "wait 2");
        Assert.True(Find("Burst1").activeSelf);
        Assert.True(Find("LevelComplete").activeSelf);
        Assert.True(Find("InGameBackground").activeSelf);
        Assert.All(new[] { "Star1", "Star2", "Star3" }, star => Assert.True(Find(star).activeSelf));
        Assert.True(sounds.IndexOf("StampStar1") < sounds.IndexOf("StampStar2") && sounds.IndexOf("StampStar2") < sounds.IndexOf("StampStar3"));
        Assert.Contains("VictorySound plays", sounds);
        Get<LevelFinishOptions>("LevelComplete").masterMixer.GetFloat("scoreVol", out float music);
        Assert.Equal(-10f, music);
        // starsOfLevel is indexed by level number minus one, so index 0 is level one.
        Assert.Equal(4, JsonUtility.FromJson<UserDatabase>(File.ReadAllText(SaveFile)).starsOfLevel[0]);
        // The x position is unchanged half a second later, so the player has stopped moving.
        float x = Find("Player").transform.position.x;
        Run("wait 0.5");
        Assert.Equal(x, Find("Player").transform.position.x);

        Run("click OK", "wait 0.1");
        Assert.True(Find("LevelSelectionWindow").activeSelf);
        Assert.True(Get<Button>("Level02").interactable);
        Assert.Equal("<color=#FFD687FF>3</color> / 30", Text("TotalStars1"));
    }

    [Fact]
    public void RetryReloadsTheLevelAndCountsAreShownAfterTheFinish()
    {
        Play(2);
        // With one crystal and one medallion only Star1 shows, and level two stores 1.
        Run("enter Crystal01", "enter Medallion1", "hit FinishPlatform", "hit FinishBlock", "wait 2");
        Assert.Equal(("01/30", "1/3"), (Text("CrystalsText"), Text("MedallionsText")));
        Assert.True(Find("Star1").activeSelf);
        Assert.False(Find("Star2").activeSelf);
        Assert.Equal(1, DataManager.starsOfLevel[1]);

        GameObject player = Find("Player");
        Run("click Retry", "wait 0.1");
        Assert.Equal("Level_02", SceneManager.GetActiveScene().name);
        // A different Player object shows that the scene really reloaded.
        Assert.NotSame(player, Find("Player"));
    }

    [Fact]
    public void TheStarCodeMergesWithTheSavedOne()
    {
        // Each row replays level two, overwrites its saved value and calls OnLevelFinish inside a
        // frame. For example, saved 3 with all 30 crystals merges to 4, and saved 2 with all 3
        // medallions shows Star2 at once.
        foreach ((int saved, int crystals, int medallions, int merged, bool crystalStarAtOnce) in new[]
        {
            (0, 0, 0, 1, false), (4, 0, 0, 4, true), (1, 30, 0, 2, false), (3, 30, 0, 4, false),
            (0, 0, 3, 3, false), (2, 0, 3, 4, true), (0, 30, 3, 4, false),
        })
        {
            Play(2);
            DataManager.starsOfLevel[1] = saved;
            Engine.Frame(() => Get<LevelFinishOptions>("LevelComplete").OnLevelFinish(crystals, medallions));
            Assert.Equal(merged, DataManager.starsOfLevel[1]);
            Assert.Equal(crystalStarAtOnce, Find("Star2").activeSelf);
        }
    }

    [Fact]
    public void LevelsPlayTheirTrackFadingInAndTheMenuTrackReturns()
    {
        // Both sources are fetched before any level loads and are still checked after scene
        // changes.
        AudioSource music = Get<AudioSource>("GameManager");
        AudioSource track = Get<AudioSource>("Track");
        Play(1);
        Run("wait 0.5");
        Assert.Equal(("LevelSoundTrackMain", true, false), (music.clip.name, music.isPlaying, track.isPlaying));
        // Half a second in, the level track is fading in, at 0.1 to 0.15 out of its final 0.25.
        Assert.InRange(music.volume, 0.1f, 0.15f);
        Run("wait 1");
        Assert.Equal(0.25f, music.volume);

        // Levels 10 and 20 both use the boss track.
        Play(10);
        Run("wait 0.1");
        Assert.Equal("LevelSoundTrackBoss", music.clip.name);
        Play(20);
        Run("wait 0.1");
        Assert.Equal("LevelSoundTrackBoss", music.clip.name);

        SceneManager.LoadScene("_Start_Screen");
        Run("wait 1.5");
        Assert.Equal(("UiSoundTrack", true, 0.5f, 1f), (music.clip.name, track.isPlaying, track.volume, music.volume));
    }
}
