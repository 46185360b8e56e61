/*
 * Pauses a level by setting Time.timeScale to 0 and halving the ambience volume, and resumes it by
 * restoring 1 and doubling the volume. ShowWindows opens and closes the pause window. Escape
 * toggles between the two. Restart and exit set the time scale back to 1 before loading a scene,
 * so the next scene does not start frozen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseWindow : MonoBehaviour {
	public GameObject pauseWindow;
	public Button pauseButton;
	public Button sloMoButton;

	private ShowWindows showWindows;
	private Scene scene;
	private PlayerMotor playerMotor;

	public AudioSource sourceAmbience;

	void Awake() {
		showWindows = GetComponent<ShowWindows>();
		scene = SceneManager.GetActiveScene();
		playerMotor = GameObject.FindWithTag("Player").GetComponent<PlayerMotor>();

		// Hides the slow-motion button for levels 2 through 16.
		if (LevelSelectionOptions.selectedLevel < 17 && LevelSelectionOptions.selectedLevel != 1)
			sloMoButton.gameObject.SetActive( false );
	}

	void Start() {
		sourceAmbience = GameObject.Find("GameManager").GetComponent<AudioSource>();
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// A time scale of zero is taken to mean the game is already paused.
			if(Time.timeScale != 0f) {
				OnClickPauseButton();
			} else {
				OnClickResumeButton();
			}
		}

		if(playerMotor.isDead || playerMotor.isOnFinishPlatform) {
			// Level 1 keeps both buttons usable even after death or on the finish platform.
			if(LevelSelectionOptions.selectedLevel != 1) {
				pauseButton.interactable = false;
				sloMoButton.interactable = false;
			}

		}
	}

	public void OnClickPauseButton() {
		Time.timeScale = 0f;
		sourceAmbience.volume = sourceAmbience.volume/2f;
		showWindows.ShowPauseWindow();
	}

	public void OnClickResumeButton() {
		Time.timeScale = 1f;
		sourceAmbience.volume = sourceAmbience.volume*2f;
		showWindows.HidePauseWindow();
	}

	public void OnClickRestartButton() {
		Time.timeScale = 1f;
		SceneManager.LoadScene(scene.name);
	}

	public void OnClickExitButton() {
		Time.timeScale = 1f;
		SceneManager.LoadScene("_Start_Screen");
	}
}
