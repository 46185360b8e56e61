/*
 * Configures one level-select button from save data in Start and pulses its blink child in Update.
 * Levels below 31 unlock by LevelSelectionOptions.unlockedLevels. Levels 31 to 35 unlock when an
 * area's star total reaches 30, and some of them show a partly filled connector image until then.
 * The first child is expected to be done and done's second child to be blink; from level 31 on,
 * done's first child must also hold a connector Image.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelButtons : MonoBehaviour
{
    public int thisLevel;
    private Button thisButton;
    private GameObject button;
    Component done, blink;    
    Image connectorImage, doneImage;
    bool blinkUp;

    // Start is called before the first frame update
    void Start()
    {
        blinkUp = false;
        thisButton = GetComponent<Button>();
        button = thisButton.gameObject;
        // Buttons start locked with done and blink hidden; only the branches below enable them,
        // and blink marks an unlocked level whose stored value is still 0.
        thisButton.interactable = false;

        done = button.transform.GetChild(0);
        blink = done.transform.GetChild(1);

        done.gameObject.SetActive(false);
        blink.gameObject.SetActive(false);

        if(thisLevel<31)
        {

            if (LevelSelectionOptions.unlockedLevels >= thisLevel)
            {
                thisButton.interactable = true;
                done.gameObject.SetActive(true);

                if (DataManager.starsOfLevel[thisLevel - 1] == 0)
                {
                    blink.gameObject.SetActive(true);
                }
            }

        }
        else
        {
            // connectorImage and doneImage are only set here, so the level 31 to 35 blocks below
            // depend on this branch having run.
            connectorImage = done.transform.GetChild(0).GetComponent<Image>();

            doneImage = done.transform.GetComponent<Image>();

            done.gameObject.SetActive(true);
            connectorImage.fillAmount = 0;
            doneImage.fillAmount = 0;

        }

        if (thisLevel == 31)
        {
            // Area 0 covers levels 1 to 10, so a total of 30 means every one of them is stored as
            // 4.
            if (DataManager.starsOfArea[0] == 30)
            {
                thisButton.interactable = true;
                connectorImage.fillAmount = 0.6f;
                doneImage.fillAmount = 1f;

                if (DataManager.starsOfLevel[thisLevel - 1] == 0)
                {
                    blink.gameObject.SetActive(true);
                }
            }
            else
            {
                // The integer division truncates before scaling, so the fill moves in steps of 0.1
                // per 6 points; e.g. 20 gives 20/6 = 3 and a fill of 0.3, while 29 gives 0.4.
                connectorImage.fillAmount = 0.1f * Mathf.Abs(DataManager.starsOfArea[0] / 6);
            }

        }

        if (thisLevel == 32)
        {
            if (DataManager.starsOfArea[1] == 30)
            {
                thisButton.interactable = true;
                connectorImage.fillAmount = 0.56f;
                doneImage.fillAmount = 1f;

                if (DataManager.starsOfLevel[thisLevel - 1] == 0)
                {
                    blink.gameObject.SetActive(true);
                }

            }
            else
            {
                // Same steps at 0.093 each; e.g. 25 gives 4 and a fill of 0.372.
                connectorImage.fillAmount = 0.093f * Mathf.Abs(DataManager.starsOfArea[1] / 6);
            }

        }

        // Level 33 checks area 1 like level 32 but has no partial fill, so its connector stays
        // empty until unlocked.
        if (thisLevel == 33)
        {
            if (DataManager.starsOfArea[1] == 30)
            {
                thisButton.interactable = true;
                connectorImage.fillAmount = 0.354f;
                doneImage.fillAmount = 1f;

                if (DataManager.starsOfLevel[thisLevel - 1] == 0)
                {
                    blink.gameObject.SetActive(true);
                }
            }

        }

        if (thisLevel == 34)
        {
            if (DataManager.starsOfArea[2] == 30)
            {
                thisButton.interactable = true;
                connectorImage.fillAmount = 0.407f;
                doneImage.fillAmount = 1f;

                if (DataManager.starsOfLevel[thisLevel - 1] == 0)
                {
                    blink.gameObject.SetActive(true);
                }
            }
            else
            {
                connectorImage.fillAmount = 0.068f * Mathf.Abs(DataManager.starsOfArea[2] / 6);
            }
        }

        // Level 35 likewise shares area 2 with level 34 and has no partial fill.
        if (thisLevel == 35)
        {
            if (DataManager.starsOfArea[2] == 30)
            {
                thisButton.interactable = true;
                connectorImage.fillAmount = 0.407f;
                doneImage.fillAmount = 1f;

                if (DataManager.starsOfLevel[thisLevel - 1] == 0)
                {
                    blink.gameObject.SetActive(true);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (blink.gameObject.activeSelf)
        {
            
            // The direction only flips at the bounds, so the scale bounces between about 0.8 and 1
            // at 0.25 per second, roughly 0.8 s each way.
            if(blink.transform.localScale.x >= 1)
            {
                blinkUp = false;
            }
            else if(blink.transform.localScale.x <= 0.8f)
            {
                blinkUp = true;
            }

            if(blinkUp)
            {
                blink.gameObject.transform.localScale += new Vector3(0.25f, 0.25f, 0.25f) * Time.deltaTime;

            }
            else
            {
                blink.gameObject.transform.localScale -= new Vector3(0.25f, 0.25f, 0.25f) * Time.deltaTime;
            }

        }
        
        
    }
}
