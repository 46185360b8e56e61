// The host's scenes, built in code where the engine would load scene files: the start screen and
// one builder for the 35 levels. Every public field that a script uses is set here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Host
{
    /// <summary>
    /// One mixer serves every scene, as the engine's asset does.
    /// </summary>
    static readonly AudioMixer mixer = new AudioMixer();

    /// <summary>
    /// Crystals placed in each level, level 1 first.
    /// </summary>
    static readonly int[] crystalsInLevels = { 0, 30, 40, 30, 40, 35, 40, 35, 35, 30, 30, 30, 35, 40, 30, 30, 25, 30, 30, 30, 30, 30, 30, 30, 30, 30, 40, 40, 30, 50, 30, 30, 40, 30, 40 };

    /// <summary>
    /// Builds the start screen. Engine.Load holds back WakeAll until this method returns, so every
    /// field set here is in place before any behaviour wakes.
    /// </summary>
    static void StartScreen()
    {
        // The GameManager carries the DontDestroy script and its own AudioSource.
        GameObject gameManager = Make("GameManager", null, typeof(AudioSource), typeof(DontDestroy));
        DontDestroy music = gameManager.GetComponent<DontDestroy>();
        // The chained assignment gives the GameManager's source clip and uiSoundTrack the same
        // AudioClip instance.
        music.uiSoundTrack = gameManager.GetComponent<AudioSource>().clip = new AudioClip("UiSoundTrack");
        music.levelSoundTrackMain = new AudioClip("LevelSoundTrackMain");
        music.levelSoundTrackBoss = new AudioClip("LevelSoundTrackBoss");
        // The track source sits on a child object "Track", separate from the GameManager's own
        // source. Both keep playOnAwake true and have a clip, so each plays when woken.
        music.sourceTrack = Add<AudioSource>("Track", gameManager);
        music.sourceTrack.clip = new AudioClip("MenuTrack");
        Make("DataManager", null, typeof(DataManager));

        // All the menu scripts share the Canvas object, so every button's listener is a method of
        // a component on it.
        GameObject canvas = Make("Canvas", null, typeof(ShowWindows), typeof(HomeOptions), typeof(SettingsOptions), typeof(ResetData), typeof(QuitGame), typeof(AchievementsOptions), typeof(LevelSelectionOptions));
        ShowWindows windows = canvas.GetComponent<ShowWindows>();
        HomeOptions home = canvas.GetComponent<HomeOptions>();
        SettingsOptions settings = canvas.GetComponent<SettingsOptions>();
        LevelSelectionOptions levels = canvas.GetComponent<LevelSelectionOptions>();
        windows.background = Make("Background", canvas);
        windows.homePage = Make("HomePage", canvas);
        Btn("Play", windows.homePage, home.OnClickPlayButton);
        Btn("Settings", windows.homePage, home.OnClickSettingsButton);
        Btn("Achievements", windows.homePage, home.OnClickAchievementsButton);
        Btn("Quit", windows.homePage, home.OnClickQuitButton);

        // Inactive, so this window and its children are skipped by the wake at the end of the
        // build.
        GameObject selection = windows.levelSelectionWindow = Inactive("LevelSelectionWindow", canvas);
        Btn("CloseLevelSelection", selection, levels.OnClickCloseLevelSelectionButton);
        for (int level = 1; level <= 35; level++)
        {
            // Copied for the closure, as in Host.Start.
            int number = level;
            // Button names are Level01 to Level35, without the underscore of the scene names
            // Level_01 to Level_35.
            Button button = Btn("Level" + number.ToString("D2"), selection, () => levels.OnClickLevelButton(number));
            button.gameObject.AddComponent<LevelButtons>().thisLevel = number;
            // Each level button gets a Done child holding an Image, and Done holds Connector and
            // Blink.
            GameObject done = Make("Done", button.gameObject, typeof(Image));
            Make("Connector", done, typeof(Image));
            Make("Blink", done);
        }
        levels.fadeOutImage = Inactive("FadeOutImage", selection);
        levels.fullMap = Add<RectTransform>("FullMap", selection);
        levels.txtTotalStars1 = Add<Text>("TotalStars1", selection);
        levels.txtTotalStars2 = Add<Text>("TotalStars2", selection);
        levels.txtReqStars1 = Add<Text>("ReqStars1", selection);
        levels.txtReqStars2 = Add<Text>("ReqStars2", selection);
        LevelGridSwipe grid = Add<LevelGridSwipe>("LevelGrid", selection);
        grid.panel = Add<RectTransform>("Panel", grid.gameObject);
        // Four pages, Page1 to Page4, all under Panel, so moving the panel moves them together.
        grid.levelPages = Enumerable.Range(0, 4).Select(page => Add<RectTransform>("Page" + (page + 1), grid.panel.gameObject)).ToArray();
        for (int page = 0; page < 4; page++)
        {
            // Pages are spaced 935 apart: Page1 at x 0, Page2 at 935, Page3 at 1870 and Page4 at
            // 2805.
            grid.levelPages[page].anchoredPosition = new Vector2(935f * page, 0f);
        }
        grid.center = Add<RectTransform>("Center", grid.gameObject);
        grid.textAreaNum = Add<Text>("AreaNum", grid.gameObject);
        grid.textTotalStars = Add<Text>("AreaStars", grid.gameObject);
        grid.textReqStars = Add<Text>("AreaReqStars", grid.gameObject);

        // Two ToggleGroup components on one object. Below they are told apart only by their index
        // in what GetComponents returns: 0 for music, 1 for SFX.
        GameObject settingsWindow = windows.settingsWindow = Inactive("SettingsWindow", canvas, typeof(Animator), typeof(ToggleGroup), typeof(ToggleGroup));
        settings.animatorSettings = settingsWindow.GetComponent<Animator>();
        settings.masterMixer = mixer;
        ToggleGroup[] groups = settingsWindow.GetComponents<ToggleGroup>();
        // Only the On toggles get a listener and start on. The Off toggle of each pair starts off
        // and calls nothing.
        settings.toggleMusicOn = Switch("MusicOn", settingsWindow, groups[0], settings.OnClickMusicToggleButton);
        settings.toggleMusicOff = Switch("MusicOff", settingsWindow, groups[0], null);
        settings.toggleSFXOn = Switch("SFXOn", settingsWindow, groups[1], settings.OnClickSFXToggleButton);
        settings.toggleSFXOff = Switch("SFXOff", settingsWindow, groups[1], null);
        Btn("ResetProgress", settingsWindow, settings.OnClickResetProgressButton);
        Btn("Credits", settingsWindow, settings.OnClickCreditsButton);
        Btn("CloseSettings", settingsWindow, settings.OnClickCloseSettingsButton);

        ResetData resetData = canvas.GetComponent<ResetData>();
        windows.resetDataWindow = Inactive("ResetDataWindow", canvas);
        Btn("ResetYes", windows.resetDataWindow, resetData.OnClickYesButton);
        Btn("ResetNo", windows.resetDataWindow, resetData.OnClickNoButton);
        windows.creditsWindow = Inactive("CreditsWindow", canvas);
        Btn("CloseCredits", windows.creditsWindow, settings.OnClickCloseCreditsButton);
        windows.achievementsWindow = Inactive("AchievementsWindow", canvas);
        // The achievements script is fetched here, since only its close handler is needed.
        Btn("CloseAchievements", windows.achievementsWindow, canvas.GetComponent<AchievementsOptions>().OnClickCloseAchievementsButton);
        QuitGame quit = canvas.GetComponent<QuitGame>();
        windows.quitWindow = Inactive("QuitWindow", canvas);
        Btn("QuitYes", windows.quitWindow, quit.OnClickQuitButton);
        Btn("QuitNo", windows.quitWindow, quit.OnClickCancelButton);
    }

    /// <summary>
    /// Level n: the player, the camera, the HUD with its windows, the track and the pickups.
    /// </summary>
    static void Level(int n)
    {
        // Builds level n, which must be 1 to 35; otherwise the crystalsInLevels lookup below
        // throws. The Player tag lets Command find this object with FindWithTag.
        GameObject player = Make("Player", null, typeof(CharacterController), typeof(PlayerMotor), typeof(GameContolInstructions), typeof(AudioSource), typeof(Animator));
        player.tag = "Player";
        PlayerMotor motor = player.GetComponent<PlayerMotor>();
        motor.jumpForce = 20f;
        motor.gravity = 50f;
        motor.fallMultiplier = 2f;
        motor.lowJumpMultiplier = 3f;
        motor.speedTime = 3f;
        motor.sloMoTime = 3f;
        motor.switchSound = new AudioClip("SwitchSound");
        motor.charAnimController = player.GetComponent<Animator>();
        motor.meshCloth = Make("Cloth", player, typeof(Renderer));
        motor.rendererCloth = motor.meshCloth.GetComponent<Renderer>();
        motor.redTrail = Add<TrailRenderer>("RedTrail", player);
        motor.yellowTrail = Add<TrailRenderer>("YellowTrail", player);
        // Both particle objects are inactive roots, not children of the player.
        motor.airJumpParticles = Inactive("AirJumpParticles", null);
        motor.deathParticles = Inactive("DeathParticles", null);

        GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(CameraMotor));
        // Camera.main returns only an active camera on an object tagged MainCamera.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(10f, 6f, -25f);
        camera.transform.eulerAngles = new Vector3(10f, 0f, 0f);
        camera.GetComponent<CameraMotor>().playerMotor = motor;

        // The HUD's ShowWindows gets only pauseWindow; its other window fields stay null here.
        GameObject hud = Make("HUD", null, typeof(ShowWindows), typeof(PauseWindow));
        PauseWindow pause = hud.GetComponent<PauseWindow>();
        pause.pauseButton = Btn("PauseButton", hud, pause.OnClickPauseButton);
        // The slow-motion button calls the motor, not the pause script.
        pause.sloMoButton = Btn("SloMoButton", hud, motor.OnClickSloMoButton);
        motor.animatorSloMoButton = pause.sloMoButton.gameObject.AddComponent<Animator>();
        motor.leftTouch = Add<LeftTouchInput>("LeftTouch", hud);
        motor.rightTouch = Add<RightTouchInput>("RightTouch", hud);
        Add<Text>("CrystalCounterText", hud);
        Add<Text>("MedallionCounterText", hud);
        Make("FrameRate", hud, typeof(Text), typeof(FrameRateCounter));
        // The three hints start inactive, in the order Hint1, Hint2, Hint3.
        player.GetComponent<GameContolInstructions>().instructions = new List<GameObject> { Inactive("Hint1", hud), Inactive("Hint2", hud), Inactive("Hint3", hud) };
        // The same inactive object becomes both the pause script's window and the ShowWindows
        // window.
        pause.pauseWindow = hud.GetComponent<ShowWindows>().pauseWindow = Inactive("PauseWindow", hud);
        Btn("Resume", pause.pauseWindow, pause.OnClickResumeButton);
        Btn("Restart", pause.pauseWindow, pause.OnClickRestartButton);
        Btn("Exit", pause.pauseWindow, pause.OnClickExitButton);

        GameObject inGameBackground = Inactive("InGameBackground", hud, typeof(Animator));
        // The level-complete window starts inactive; its own AudioSource has no clip.
        GameObject levelComplete = motor.levelCompleteWindow = Inactive("LevelComplete", hud, typeof(LevelFinishOptions), typeof(AudioSource), typeof(Animator));
        LevelFinishOptions finish = motor.levelFinishOptions = levelComplete.GetComponent<LevelFinishOptions>();
        finish.stars = new List<Image> { Add<Image>("Star1", levelComplete), Add<Image>("Star2", levelComplete), Add<Image>("Star3", levelComplete) };
        // All three stars start hidden.
        finish.stars.ForEach(star => star.gameObject.SetActive(false));
        finish.animatorStar = levelComplete.GetComponent<Animator>();
        finish.inGameBackground = inGameBackground;
        finish.animatorInGameBackground = inGameBackground.GetComponent<Animator>();
        finish.collectedCrystalText = Add<Text>("CrystalsText", levelComplete);
        finish.collectedMedallionText = Add<Text>("MedallionsText", levelComplete);
        finish.animatorMedallionText = finish.collectedMedallionText.gameObject.AddComponent<Animator>();
        Btn("OK", levelComplete, finish.OnClickOKButton);
        Btn("Retry", levelComplete, finish.OnClickRetryButton);
        // The victory source does not play on wake; it keeps its clip for scripts to play.
        finish.victorySoundSource = Sound(Add<AudioSource>("VictorySound", levelComplete), "VictorySound");
        finish.stampStar1Sound = new AudioClip("StampStar1");
        finish.stampStar2Sound = new AudioClip("StampStar2");
        finish.stampStar3Sound = new AudioClip("StampStar3");
        // The same mixer instance the start screen's settings use.
        finish.masterMixer = mixer;

        // Trigger gives each object a Collider and a tag, so enter and hit commands can address it
        // by name.
        Trigger("RedPlatform", "Red Platform", null);
        Trigger("YellowPlatform", "Yellow Platform", null);
        Trigger("BlackPlatform", "Black Platform", null);
        Trigger("FinishPlatform", "Finish Platform", null);
        Trigger("FinishBlock", "FinishBlock", null);
        LevelFinishParticles particles = Add<LevelFinishParticles>("FinishParticles", null);
        // The four particle objects are children of FinishParticles and are referenced directly by
        // its fields.
        particles.partSysBase1 = Make("Base1", particles.gameObject);
        particles.partSysBase2 = Make("Base2", particles.gameObject);
        particles.partSysBurst1 = Make("Burst1", particles.gameObject);
        particles.partSysBurst2 = Make("Burst2", particles.gameObject);

        GameObject crystals = Make("Crystals", null);
        // Crystal count comes from crystalsInLevels[n - 1]: level 1 gets none, level 2 gets 30.
        for (int i = 1; i <= crystalsInLevels[n - 1]; i++)
        {
            GameObject slot = Make("Slot" + i.ToString("D2"), crystals);
            // Slots are spaced 5 apart on x at height 2; for example, Slot05 sits at local (25, 2,
            // 0).
            slot.transform.localPosition = new Vector3(5f * i, 2f, 0f);
            // Each crystal is a child of its slot with a Collider, Animator, AudioSource and
            // CrystalAnim. Its source holds CrystalChime and does not play on wake.
            Sound(Trigger("Crystal" + i.ToString("D2"), "CollectibleStd", slot, typeof(Animator), typeof(AudioSource), typeof(CrystalAnim)).GetComponent<AudioSource>(), "CrystalChime");
        }
        // The n != 1 condition gives level 1 no medallions. Every other level gets Medallion1 to
        // Medallion3, with no zero padding.
        for (int i = 1; i <= 3 && n != 1; i++)
        {
            Sound(Trigger("Medallion" + i, "CollectibleMed", null, typeof(Animator), typeof(AudioSource), typeof(MedallionAnim)).GetComponent<AudioSource>(), "MedallionSound");
        }
        foreach (GameObject pickup in new[] { Trigger("SpeedPickup", "Speed Pickup", null), Trigger("SloMoPickup", "SloMo Pickup", null), Trigger("StarPickup", "Star Pickup", null) })
        {
            // Each CollectibleStandard points at its own object.
            pickup.AddComponent<CollectibleStandard>().pickup = pickup;
        }
        Trigger("RedGate", "Red Gate", null);
        Trigger("YellowGate", "Yellow Gate", null);
        Trigger("RainbowGate", "Rainbow Gate", null);
        GameObject sloMoTriggers = Make("SloMo_Triggers", null);
        Trigger("SloMoOn", "SloMo Trigger On", sloMoTriggers);
        Trigger("SloMoOff", "SloMo Trigger Off", sloMoTriggers);
        GameObject instructionTriggers = Make("InstructionTriggers", null);
        // Six instruction triggers, Instruction1 to Instruction6, share one parent.
        for (int i = 1; i <= 6; i++)
        {
            Trigger("Instruction" + i, "Instruction Trigger", instructionTriggers);
        }
        // Spins 90 degrees per second about y.
        Add<Rotater>("Spinner", null).RotationPerSecond = new Vector3(0f, 90f, 0f);
        // Resources.Load returns a Material only when a file named Yellow.* lies in the Resources
        // folder beside the program. Otherwise the cast of null leaves the renderer without a
        // material.
        Make("Glow", null, typeof(Renderer), typeof(EmissiveAnim)).GetComponent<Renderer>().material = (Material)Resources.Load("Yellow", typeof(Material));
    }

    /// <summary>
    /// A null parent passes a null transform to SetParent, which makes the object a root.
    /// </summary>
    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject gameObject = new GameObject(name, components);
        gameObject.transform.SetParent(parent?.transform);
        return gameObject;
    }

    /// <summary>
    /// Makes an object holding only T and returns that component.
    /// </summary>
    static T Add<T>(string name, GameObject parent)
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    static GameObject Inactive(string name, GameObject parent, params Type[] components)
    {
        GameObject window = Make(name, parent, components);
        // Deactivated as soon as it is made, so the wake at the end of the scene build skips its
        // behaviours.
        window.SetActive(false);
        return window;
    }

    static Button Btn(string name, GameObject parent, UnityAction onClick)
    {
        Button button = Add<Button>(name, parent);
        // The listener is added after creation; one button can take only this one listener here.
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// On toggles start on and call their script when they change.
    /// </summary>
    static Toggle Switch(string name, GameObject parent, ToggleGroup group, UnityAction onChange)
    {
        // isOn is set before any listener is added, so this starting value never reaches the
        // script. The wrapper then drops the bool and calls onChange on every change.
        Toggle toggle = Add<Toggle>(name, parent);
        toggle.group = group;
        toggle.isOn = onChange != null;
        if (onChange != null)
        {
            toggle.onValueChanged.AddListener(on => onChange());
        }
        return toggle;
    }

    static GameObject Trigger(string name, string tag, GameObject parent, params Type[] components)
    {
        // The Collider is put first in the component list, ahead of the types given.
        GameObject trigger = Make(name, parent, components.Prepend(typeof(Collider)).ToArray());
        trigger.tag = tag;
        return trigger;
    }

    /// <summary>
    /// A source that its script plays itself.
    /// </summary>
    static AudioSource Sound(AudioSource source, string clip)
    {
        // Without this, AudioSource.Wake would play the clip as soon as the source woke.
        source.playOnAwake = false;
        source.clip = new AudioClip(clip);
        return source;
    }
}
