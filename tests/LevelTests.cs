/*
 * Drives gameplay scenes with scripted steps passed to Run, such as clicks, touch presses, waits,
 * trigger entries and platform hits, then checks the resulting object state. The tests cover
 * running speed, jumps, colour switching, deaths and reloads, pausing, button states, animation
 * and hints. Each test starts a level either by clicking through the menu or with Play. Tables of
 * cases call Play again for every row, so rows do not carry state into each other. Objects are
 * looked up again after steps, because a reload swaps the player and other scene objects for new
 * instances.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Looked up on every access rather than cached, because after a death reload the old player
    /// object is replaced.
    /// </summary>
    static Transform Player => Find("Player").transform;

    static string Cloth => Get<Renderer>("Cloth").material.name;

    [Fact]
    public void PlayerRunsJumpsTwiceLandsAndTheCameraFollows()
    {
        Run("click Play", "click Level01", "wait 1");
        float x = Player.position.x;
        Run("wait 1");
        // One second of running covers 30 units, which matches the level 1 speed band checked in
        // SpeedFollowsTheLevelBand.
        Assert.Equal(30f, Player.position.x - x, 1);
        Vector3 camera = Find("Main Camera").transform.position;
        // The camera may trail up to 1 unit behind the player or lead by up to 4 units on x, while
        // y and z stay at the fixed 6 and -25.
        Assert.InRange(camera.x - Player.position.x, -1f, 4f);
        Assert.Equal((6f, -25f), (camera.y, camera.z));

        Run("press RightTouch", "wait 0.2");
        float firstJump = Player.position.y;
        Assert.True(firstJump > 2f);
        // The second press comes while airborne, so it must lift the player at least 2 units above
        // the first jump's height.
        Run("release RightTouch", "press RightTouch", "wait 0.2");
        Assert.True(Player.position.y > firstJump + 2f);
        Run("release RightTouch", "wait 2");
        // Two seconds after the last release the player has landed exactly on y 0 and the
        // controller reports grounded.
        Assert.Equal(0f, Player.position.y);
        Assert.True(Get<CharacterController>("Player").isGrounded);
    }

    [Fact]
    public void SpeedFollowsTheLevelBand()
    {
        // Each pair sits on the edge of a band: up to 10 runs at 30, 11 to 20 at 32.5, 21 to 30 at
        // 35, and 31 at 40.
        foreach ((int level, float speed) in new[] { (10, 30f), (11, 32.5f), (20, 32.5f), (21, 35f), (30, 35f), (31, 40f) })
        {
            Play(level);
            Assert.Equal(speed, Get<PlayerMotor>("Player").speed);
        }
    }

    [Fact]
    public void ReleasingWhileRisingGivesALowerJumpAndAPressAfterTheAirJumpIsDiscarded()
    {
        // Index 0 records the peak of a jump released after 0.05 s, and index 1 the peak of a jump
        // held throughout. Each peak is the maximum y seen over 60 frames.
        float[] apex = new float[2];
        foreach (int held in new[] { 0, 1 })
        {
            Play(1);
            Run("wait 0.1", "press RightTouch", "wait 0.05");
            if (held == 0)
            {
                Run("release RightTouch");
            }
            for (int frame = 0; frame < 60; frame++)
            {
                Engine.Frame();
                apex[held] = System.Math.Max(apex[held], Player.position.y);
            }
        }
        // Releasing early must cost more than 1 unit of height.
        Assert.True(apex[0] < apex[1] - 1f);

        Play(1);
        // The first press jumps from the ground, the second is the air jump, and the third is held
        // through the landing. Falling back to 0 and staying there shows the third press neither
        // jumps in the air nor fires once the player lands.
        Run("wait 0.1", "press RightTouch", "release RightTouch", "press RightTouch", "release RightTouch", "press RightTouch", "wait 0.2");
        while (Player.position.y > 0f)
        {
            Engine.Frame();
        }
        Run("wait 0.2");
        Assert.Equal(0f, Player.position.y);
    }

    [Fact]
    public void LeftTouchAndGatesSwitchColourWithSoundAndTrails()
    {
        Run("click Play", "click Level01");
        Assert.Contains("Player plays SwitchSound once", Output("press LeftTouch", "wait 0.2"));
        Assert.Equal("Yellow (Instance)", Cloth);
        // The trail of the active colour gets sorting order 2, so it is drawn above the other
        // trail, which gets 1.
        Assert.Equal((1, 2), (Get<TrailRenderer>("RedTrail").sortingOrder, Get<TrailRenderer>("YellowTrail").sortingOrder));
        Run("release LeftTouch", "press LeftTouch");
        Assert.Equal("Red (Instance)", Cloth);
        Assert.Equal((2, 1), (Get<TrailRenderer>("RedTrail").sortingOrder, Get<TrailRenderer>("YellowTrail").sortingOrder));

        // A gate of the current colour leaves it unchanged, while a gate of the other colour
        // switches to it.
        Run("enter YellowGate");
        Assert.Equal("Yellow (Instance)", Cloth);
        Run("enter YellowGate", "enter RedGate");
        Assert.Equal("Red (Instance)", Cloth);
        // Two RainbowGate entries starting from red end in yellow and put SwitchSound in the
        // output.
        Assert.Contains("SwitchSound", Output("enter RainbowGate", "enter RainbowGate"));
        Assert.Equal("Yellow (Instance)", Cloth);
        Assert.Equal((1, 2), (Get<TrailRenderer>("RedTrail").sortingOrder, Get<TrailRenderer>("YellowTrail").sortingOrder));
    }

    [Fact]
    public void AfterDeathTheCameraGlidesBackAndTheLevelReloads()
    {
        // Red is the starting colour, so a red platform is survived and the camera position can be
        // captured before the fatal yellow hit.
        Run("click Play", "click Level01", "wait 1", "hit RedPlatform");
        Assert.False(Get<PlayerMotor>("Player").isDead);
        GameObject player = Find("Player");
        Vector3 start = Find("Main Camera").transform.position;
        Run("hit YellowPlatform");

        Assert.True(Find("DeathParticles").activeSelf);
        Assert.False(Find("Cloth").activeSelf);
        Run("wait 1.4");
        // After 1.4 s the camera is back at the position captured before death, and the player
        // object is still the same instance.
        Assert.Equal(start, Find("Main Camera").transform.position);
        Assert.Same(player, Find("Player"));
        Run("wait 1.5");
        // By 2.9 s the scene has reloaded Level_01 with a new player instance.
        Assert.NotSame(player, Find("Player"));
        Assert.Equal("Level_01", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WrongColourBlackOrFinishInYellowKillAndMatchingColoursDoNot()
    {
        // Each row gives whether the player first turns yellow, the platform hit, and whether that
        // kills. Black always kills, and the finish platform kills only while yellow.
        foreach ((bool yellow, string platform, bool dies) in new[]
        {
            (false, "RedPlatform", false), (false, "YellowPlatform", true), (true, "YellowPlatform", false), (true, "RedPlatform", true),
            (false, "BlackPlatform", true), (true, "BlackPlatform", true), (false, "FinishPlatform", false), (true, "FinishPlatform", true),
        })
        {
            Play(1);
            if (yellow)
            {
                Run("enter YellowGate");
            }
            Run("hit " + platform);
            Assert.Equal(dies, Get<PlayerMotor>("Player").isDead);
        }
    }

    [Fact]
    public void PausePausesTimeAndHalvesTheMusicAndEscapeToggles()
    {
        Play(2);
        Run("wait 1.5");
        AudioSource music = Get<AudioSource>("GameManager");
        Run("click PauseButton");
        Assert.Equal((0f, 0.125f, true), (Time.timeScale, music.volume, Find("PauseWindow").activeSelf));
        Run("key Escape");
        Assert.Equal((1f, 0.25f, false), (Time.timeScale, music.volume, Find("PauseWindow").activeSelf));
        Run("key Escape", "click Resume");
        Assert.Equal((1f, 0.25f), (Time.timeScale, music.volume));

        GameObject player = Find("Player");
        Run("click PauseButton", "click Restart", "wait 0.1");
        Assert.NotSame(player, Find("Player"));
        Assert.Equal(1f, Time.timeScale);
        Run("click PauseButton", "click Exit");
        Assert.Equal(("_Start_Screen", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
    }

    [Fact]
    public void PauseAndSloMoButtonsStopAfterDeathOrOnTheFinishExceptInLevelOne()
    {
        // Level 1 keeps both buttons usable after death. Level 2 after death and level 16 on the
        // finish disable both and hide SloMo. Level 17 on the finish disables them but leaves
        // SloMo shown.
        foreach ((int level, string platform, bool usable, bool sloMoShown) in new[]
        {
            (1, "BlackPlatform", true, true), (2, "BlackPlatform", false, false), (16, "FinishPlatform", false, false), (17, "FinishPlatform", false, true),
        })
        {
            Play(level);
            Run("hit " + platform);
            Assert.Equal(usable, Get<Button>("PauseButton").interactable);
            Assert.Equal(usable, Get<Button>("SloMoButton").interactable);
            Assert.Equal(sloMoShown, Find("SloMoButton").activeSelf);
        }
    }

    [Fact]
    public void FrameRateSpinnerAndGlowAnimate()
    {
        Play(1);
        float turned = Find("Spinner").transform.eulerAngles.y;
        Run("wait 1");
        Assert.Equal("60 FPS", Text("FrameRate"));
        // 90 degrees of spinner rotation in one second, within 1 degree.
        Assert.Equal(90f, Find("Spinner").transform.eulerAngles.y - turned, 1);

        EmissiveAnim glow = Get<EmissiveAnim>("Glow");
        float[] emission = Enumerable.Range(0, 12).Select(step =>
        {
            Run("wait 0.1");
            return Get<Renderer>("Glow").material.GetColor("_EmissionColor").r;
        }).ToArray();
        // Twelve samples taken 0.1 s apart must stay between the glow's floor and ceiling after
        // both are converted to gamma space, with 0.01 of slack.
        Assert.All(emission, value => Assert.InRange(value, Mathf.LinearToGammaSpace(glow.floor) - 0.01f, Mathf.LinearToGammaSpace(glow.ceiling) + 0.01f));
        // A spread above 0.25 shows the emission actually pulses rather than holding one value.
        Assert.True(emission.Max() - emission.Min() > 0.25f);
    }

    [Fact]
    public void HintsShowAndHideInLevelOneAndInLevelTwoUntilItHasStars()
    {
        Run("click Play", "click Level01", "enter Instruction1");
        Assert.True(Find("Hint1").activeSelf);
        // In level 1, entering a trigger shows its hint and hides the trigger object itself.
        Assert.False(Find("Instruction1").activeSelf);
        Run("enter Instruction2", "enter Instruction3");
        Assert.False(Find("Hint1").activeSelf);
        Assert.True(Find("Hint2").activeSelf);

        Play(2);
        Run("enter Instruction1");
        Assert.True(Find("Hint1").activeSelf);
        // In level 2 without stars the hint appears but the trigger object stays active.
        Assert.True(Find("Instruction1").activeSelf);

        // Once level 2 has one saved star, both trigger groups are inactive when the level starts.
        Save((2, 1));
        Play(2);
        Assert.False(Find("SloMo_Triggers").activeSelf);
        Assert.False(Find("InstructionTriggers").activeSelf);
    }
}
