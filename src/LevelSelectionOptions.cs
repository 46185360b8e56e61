/*
 * Drives the level-selection screen. It turns DataManager's per-area star counts into the number
 * of open areas and levels and the stars needed for the next unlock. It keeps these in static
 * fields that other scripts read, and fills the star totals and hints for areas 1 and 2. Start
 * calls CheckUnlockedLevels before picking the area or writing texts, since both depend on its
 * results. A level button records the level, its stars and its area, stores the area in
 * DontDestroy.currentArea, then loads that level's scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Collections.Generic;

public class LevelSelectionOptions : MonoBehaviour {
	public List<Image> stars;
	public Button btnNextArea;
	public Button btnPrevArea;

	public Text txtTotalStars;		// top
	public Text txtTotalStars1;		// bottom
	public Text txtTotalStars2;

	public Text txtAreaNum;			// top

	public Text txtReqStars;		// top
	public Text txtReqStars1;		// bottom
	public Text txtReqStars2;

	private ShowWindows showWindows;

	/// <summary>
	/// Static, so these values outlive scene loads and are read by level scenes and LevelGridSwipe
	/// without a reference to this component.
	/// </summary>
	public static int selectedLevel;
	public static int selectedArea;
	public static int unlockedLevels;
	/// <summary>
	/// Refreshed only when not returning from a game, so after a level it still holds the count
	/// from before that level was played.
	/// </summary>
	public static int previouslyUnlockedLevels;		// important to check level completion
	public static int unlockedAreas;
	public static int reqStarsForNextLevel;
	public static int selectedLevelStars;

	public GameObject fadeOutImage;


	public Animator animatorLevelGridArea1;			// for animating level grid pop
	public Animator animatorLevelGridArea2;


	public RectTransform fullMap;


	private int currentPageNum;

	private float originalPageDistance;
	private float dragEndPageDistance;

	void Awake() {
		showWindows = GetComponent<ShowWindows>();
		selectedArea = 1;
	}

	void Start() {
		CheckUnlockedLevels();
		// Defaults to the highest open area. A nonzero DontDestroy.currentArea, set when a level
		// is picked, overrides it so the screen reopens on that area.
		selectedArea = unlockedAreas;

		if (DontDestroy.currentArea == 0) {
			DontDestroy.currentArea = selectedArea;
		} else {
			selectedArea = DontDestroy.currentArea;
		}

		PresentTotalStars();
		UpdateReqStarsText();

		// Only areas 1 and 2 set a map offset; any other area leaves fullMap where the scene
		// placed it.
		if (selectedArea == 1) {
			fullMap.anchoredPosition = new Vector2 (935f, 0f);
		} else if (selectedArea == 2) {
			fullMap.anchoredPosition = new Vector2 (-935f, 0f);
		}
	}

	public void OnClickCloseLevelSelectionButton() {
		showWindows.HideLevelSelectionWindow();
		showWindows.ShowHomePage();
		LevelFinishOptions.backFromGame = false;		// importantly returned sceneload to LevelSelection rather than new game instance
	}

	public void OnClickLevelButton (int level) {
		// load corresponding scene
		fadeOutImage.SetActive(true);
		selectedLevel = level;
		// Level numbers start at 1, hence the index of level minus one.
		selectedLevelStars = DataManager.starsOfLevel[selectedLevel-1];

		// Levels 1–10 and 31 map to area 1, and 11–20, 32 and 33 to area 2. Every other number
		// maps to area 3. For example, 32 fails the first test and passes the second.
		if (selectedLevel < 11 || selectedLevel == 31) {
			selectedArea = 1;
		} else if (selectedLevel < 21 || selectedLevel == 32 || selectedLevel == 33) {
			selectedArea = 2;
		} else {
			selectedArea = 3;
		}
		DontDestroy.currentArea = selectedArea;

		// D2 pads to two digits, so level 7 loads the scene "Level_07".
		string levelIndex = "Level_" + level.ToString("D2");
		// The scene switch takes effect after the current frame, so the two hide calls below still
		// run.
		SceneManager.LoadScene(levelIndex);

		showWindows.HideLevelSelectionWindow();
		showWindows.HideBackground();
	}

	public void CheckUnlockedLevels() {		// also calculates the required stars for the next level
		// Area 2 opens at 23 or more area-1 stars, and area 3 at 25 or more area-2 stars. The
		// later test overwrites the earlier one.
		unlockedAreas = 1;
		if (DataManager.starsOfArea[0] > 22)
			unlockedAreas = 2;
		if (DataManager.starsOfArea[1] > 24)
			unlockedAreas = 3;
		
		// Area 1;
		unlockedLevels = 1;
		// Each band maps area-1 stars to the highest open level and the total needed for the next
		// one. For example, 9 stars falls in 8–9, so level 4 is open and 10 stars are needed.
		// Above 30 no band matches, and unlockedLevels stays 1.
		if (DataManager.starsOfArea[0] < 3) {
			unlockedLevels = 1;
			reqStarsForNextLevel = 3;
		} else if (DataManager.starsOfArea[0] >= 3 && DataManager.starsOfArea[0] < 5) {
			unlockedLevels = 2;
			reqStarsForNextLevel = 5;
		} else if (DataManager.starsOfArea[0] >= 5 && DataManager.starsOfArea[0] < 8) {
			unlockedLevels = 3;
			reqStarsForNextLevel = 8;
		} else if (DataManager.starsOfArea[0] >= 8 && DataManager.starsOfArea[0] < 10) {
			unlockedLevels = 4;
			reqStarsForNextLevel = 10;
		} else if (DataManager.starsOfArea[0] >= 10 && DataManager.starsOfArea[0] < 12) {
			unlockedLevels = 5;
			reqStarsForNextLevel = 12;
		} else if (DataManager.starsOfArea[0] >= 12 && DataManager.starsOfArea[0] < 14) {
			unlockedLevels = 6;
			reqStarsForNextLevel = 14;
		} else if (DataManager.starsOfArea[0] >= 14 && DataManager.starsOfArea[0] < 16) {
			unlockedLevels = 7;
			reqStarsForNextLevel = 16;
		} else if (DataManager.starsOfArea[0] >= 16 && DataManager.starsOfArea[0] < 18) {
			unlockedLevels = 8;
			reqStarsForNextLevel = 18;
		} else if (DataManager.starsOfArea[0] >= 18 && DataManager.starsOfArea[0] < 21) {
			unlockedLevels = 9;
			reqStarsForNextLevel = 21;
		} else if (DataManager.starsOfArea[0] >= 21 && DataManager.starsOfArea[0] <= 30) {
			// reqStarsForNextLevel is not set here and keeps its previous value; the hint methods
			// show fixed text at level 10 instead.
			unlockedLevels = 10;
		}

		// Area 2;
		if (unlockedAreas == 2) {
			// Runs only when area 2 is the highest open area and overwrites the area-1 result, so
			// unlockedLevels counts levels across areas (11–20 here).
			if (DataManager.starsOfArea[1] < 2) {
				unlockedLevels = 11;
				reqStarsForNextLevel = 2;
			} else if (DataManager.starsOfArea[1] >= 2 && DataManager.starsOfArea[1] < 4) {
				unlockedLevels = 12;
				reqStarsForNextLevel = 4;
			} else if (DataManager.starsOfArea[1] >= 4 && DataManager.starsOfArea[1] < 7) {
				unlockedLevels = 13;
				reqStarsForNextLevel = 7;
			} else if (DataManager.starsOfArea[1] >= 7 && DataManager.starsOfArea[1] < 10) {
				unlockedLevels = 14;
				reqStarsForNextLevel = 10;
			} else if (DataManager.starsOfArea[1] >= 10 && DataManager.starsOfArea[1] < 12) {
				unlockedLevels = 15;
				reqStarsForNextLevel = 12;
			} else if (DataManager.starsOfArea[1] >= 12 && DataManager.starsOfArea[1] < 15) {
				unlockedLevels = 16;
				reqStarsForNextLevel = 15;
			} else if (DataManager.starsOfArea[1] >= 15 && DataManager.starsOfArea[1] < 17) {
				unlockedLevels = 17;
				reqStarsForNextLevel = 17;
			} else if (DataManager.starsOfArea[1] >= 17 && DataManager.starsOfArea[1] < 19) {
				unlockedLevels = 18;
				reqStarsForNextLevel = 19;
			} else if(DataManager.starsOfArea[1] >= 19 && DataManager.starsOfArea[1] < 22) {
				unlockedLevels = 19;
				reqStarsForNextLevel = 22;
			} else if (DataManager.starsOfArea[1] >= 22 && DataManager.starsOfArea[1] <= 30) {
				unlockedLevels = 20;
			}
		}

		// Area 3
		if (unlockedAreas == 3) {
			// Same banding for area 3, giving levels 21–30. For example, 11 stars lands in 10–12,
			// so level 25 is open and 13 stars are needed.
			if (DataManager.starsOfArea[2] < 2) {
				unlockedLevels = 21;
				reqStarsForNextLevel = 2;
			} else if (DataManager.starsOfArea[2] >= 2 && DataManager.starsOfArea[2] < 5) {
				unlockedLevels = 22;
				reqStarsForNextLevel = 5;
			} else if (DataManager.starsOfArea[2] >= 5 && DataManager.starsOfArea[2] < 7) {
				unlockedLevels = 23;
				reqStarsForNextLevel = 7;
			} else if (DataManager.starsOfArea[2] >= 7 && DataManager.starsOfArea[2] < 10) {
				unlockedLevels = 24;
				reqStarsForNextLevel = 10;
			} else if (DataManager.starsOfArea[2] >= 10 && DataManager.starsOfArea[2] < 13) {
				unlockedLevels = 25;
				reqStarsForNextLevel = 13;
			} else if (DataManager.starsOfArea[2] >= 13 && DataManager.starsOfArea[2] < 16) {
				unlockedLevels = 26;
				reqStarsForNextLevel = 16;
			} else if (DataManager.starsOfArea[2] >= 16 && DataManager.starsOfArea[2] < 18) {
				unlockedLevels = 27;
				reqStarsForNextLevel = 18;
			} else if (DataManager.starsOfArea[2] >= 18 && DataManager.starsOfArea[2] < 21) {
				unlockedLevels = 28;
				reqStarsForNextLevel = 21;
			} else if (DataManager.starsOfArea[2] >= 21 && DataManager.starsOfArea[2] < 24) {
				unlockedLevels = 29;
				reqStarsForNextLevel = 24;
			} else if (DataManager.starsOfArea[2] >= 24 && DataManager.starsOfArea[2] <= 30) {
				unlockedLevels = 30;
			}
		}

		if(!LevelFinishOptions.backFromGame) {
			previouslyUnlockedLevels = unlockedLevels;	// important for comparison with changed unlockedLevels during level completion
		}
	}

	void UpdateReqStarsText() {
		// for Area 1
		if (unlockedLevels == 10) {// level 10 completed
			// Hint for the area-1 page; the unlockedAreas check below replaces it once area 2 is
			// open.
			txtReqStars1.text = "Collect 23 Stars to unlock Next Map!";
		} else {
			txtReqStars1.text = "Collect " + reqStarsForNextLevel.ToString() + " Stars to unlock Next Level!";
		}
		if(unlockedAreas > 1) {
			if (DataManager.starsOfArea[0] == 30) {
				txtReqStars1.text = "Map Complete!";
			} else {
				txtReqStars1.text = "Collect 30 Stars to complete the Map!";
			}
		}

		// for Area 2
		if (unlockedAreas < 2) {
			// Hint for the area-2 page; the checks below replace it at level 20 and again once
			// area 3 is open.
			txtReqStars2.text = "Collect 23 Stars from Previous Map!";
		} else {
			txtReqStars2.text = "Collect " + reqStarsForNextLevel.ToString() + " stars to unlock Next Level!";
		}
		if (unlockedLevels == 20) // level 20 completed
			txtReqStars2.text = "Collect 25 Stars to unlock Next Map!";
		if(unlockedAreas > 2) {
			if (DataManager.starsOfArea[1] == 30) {
				txtReqStars2.text = "Map Complete!";
			} else {
				txtReqStars2.text = "Collect 30 Stars to complete the Map!";
			}
		}
	}
	/// <summary>
	/// Star totals for the two area pages, each out of 30, with the count wrapped in a rich-text
	/// colour tag.
	/// </summary>
	void PresentTotalStars() {
		txtTotalStars1.text = "<color=#FFD687FF>" + DataManager.starsOfArea[0].ToString() + "</color> / 30";
		txtTotalStars2.text = "<color=#FFD687FF>" + DataManager.starsOfArea[1].ToString() + "</color> / 30";
	}
}
