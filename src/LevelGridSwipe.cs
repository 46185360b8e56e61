/*
 * Moves a horizontal panel of area pages so that the page nearest a center marker slides into
 * place whenever no drag is in progress. While doing so, it writes that page's area into the
 * static LevelSelectionOptions.selectedArea and refreshes the area number, star total and unlock
 * hint texts. StartDrag and EndDrag switch the snapping off and on. The hints read the unlock
 * counts that LevelSelectionOptions.CheckUnlockedLevels computes, so that method must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelGridSwipe : MonoBehaviour {
	public RectTransform panel;
	public RectTransform[] levelPages;
	public RectTransform center;

	public Text textAreaNum;
	public Text textTotalStars;
	public Text textReqStars;

	/// <summary>
	/// One entry per page holding its horizontal world-space distance to the center marker,
	/// refilled every frame.
	/// </summary>
	float[] distance;
	bool isDragging;
	int pageDistance;
	int minPageNum;

	void Start() {
		int levelCount = levelPages.Length;
		distance = new float[levelCount];
		// Spacing comes from the first two pages' anchored x positions, so at least two pages are
		// needed and all are treated as evenly spaced. For example, pages at 0 and 800 give 800.
		pageDistance = (int)Mathf.Abs(levelPages[1].anchoredPosition.x - levelPages[0].anchoredPosition.x);
	}

	void Update() {
		for (int i = 0; i < levelPages.Length; i++) {
			distance[i] = Mathf.Abs(center.transform.position.x - levelPages[i].transform.position.x);
		}

		float minDistance = Mathf.Min(distance);

		for (int i = 0; i < levelPages.Length; i++) {
			// On a tie the later page wins, because the loop keeps overwriting minPageNum.
			if (minDistance == distance[i]) {
				minPageNum = i;
			}
		}

		if(!isDragging) {
			// The target offset puts page i where page 0 started. For example, page 2 with spacing
			// 800 gives -1600.
			LerpToPage(minPageNum * -pageDistance);
		}
	}

	void LerpToPage(int pos) {
		// Covers deltaTime × 10 of the remaining gap each frame, so the panel eases toward the
		// target and slows as it nears it.
		float newX = Mathf.Lerp(panel.anchoredPosition.x, pos, Time.deltaTime * 10f);
		Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);
		panel.anchoredPosition = newPosition;

		// Runs only when not dragging, so during a drag selectedArea and the texts keep their last
		// values.
		LevelSelectionOptions.selectedArea = minPageNum + 1;

		textAreaNum.text = "<color=#8F8274FF>"+ LevelSelectionOptions.selectedArea +"</color> / 4";
		// Area numbers are 1-based, so starsOfArea needs one entry per page, indexed by area minus
		// one.
		textTotalStars.text = "<color=#8F8274FF>" + DataManager.starsOfArea[LevelSelectionOptions.selectedArea-1].ToString() + "</color> / 30";
		if (LevelSelectionOptions.selectedArea == 4)	// for map 4, stars per level is 5 (only 3 available levels)
			textTotalStars.text = "<color=#8F8274FF>" + DataManager.starsOfArea[LevelSelectionOptions.selectedArea-1].ToString() + "</color> / 15";

		// Within each area block, later assignments override earlier ones, so the last matching
		// condition decides the hint shown.
		if (LevelSelectionOptions.selectedArea == 1) {
			// for map 1
			textReqStars.text = "Collect " + LevelSelectionOptions.reqStarsForNextLevel.ToString() + " stars to unlock Level " + (LevelSelectionOptions.unlockedLevels+1).ToString();
			if (LevelSelectionOptions.unlockedLevels == 10)
				textReqStars.text = "Collect 23 Stars to unlock Area 2!";
			if(LevelSelectionOptions.unlockedAreas > 1) {
				if (DataManager.starsOfArea[0] == 30) {
					textReqStars.text = "Area 1 Complete!";
				} else {
					textReqStars.text = "Collect 30 Stars for Bonus Level!";
				}
			}
		}

		if (LevelSelectionOptions.selectedArea == 2) {
			// for map 2
			textReqStars.text = "Collect " + LevelSelectionOptions.reqStarsForNextLevel.ToString() + " stars to unlock Level " + (LevelSelectionOptions.unlockedLevels+1).ToString();
			if (LevelSelectionOptions.unlockedAreas < 2)
				textReqStars.text = "Collect 23 Stars from Area 1!";
			if (LevelSelectionOptions.unlockedLevels == 20)
				textReqStars.text = "Collect 25 Stars to unlock Area 3!";
			if(LevelSelectionOptions.unlockedAreas > 2) {
				if (DataManager.starsOfArea[1] == 30) {
					textReqStars.text = "Area 2 Complete!";
				} else {
					textReqStars.text = "Collect 30 Stars for Bonus Level!";
				}
			}
		}

		if (LevelSelectionOptions.selectedArea == 3) {
			// for map 3
			textReqStars.text = "Collect " + LevelSelectionOptions.reqStarsForNextLevel.ToString() + " stars to unlock Level " + (LevelSelectionOptions.unlockedLevels+1).ToString();
			if (LevelSelectionOptions.unlockedAreas < 3)
				textReqStars.text = "Collect 25 Stars from Area 2!";
			if (LevelSelectionOptions.unlockedLevels == 30) {
				if (DataManager.starsOfArea[2] == 30) {
					textReqStars.text = "Area 3 Complete!";
				} else {
					textReqStars.text = "Collect 30 Stars for Bonus Level!";
				}
			}
		}

		if (LevelSelectionOptions.selectedArea == 4) {
			// for bonus levels
			textReqStars.text = "Collect all Stars to unlock Bonus Levels!";
			if (DataManager.starsOfArea[3] == 15) {
				textReqStars.text = "Game Complete!";
			}
		}
	}

	public void StartDrag() {
		isDragging = true;
	}

	public void EndDrag() {
		isDragging = false;
	}
}
