/*
 * Drives the level-complete panel: OnLevelFinish takes this run's crystal and medallion counts,
 * merges them with the stored star value of the selected level and saves the result. It then
 * starts StampStar to reveal stars not shown before. The stored value works as a code: 1 means
 * finished, 2 adds all crystals, 3 adds all three medallions and 4 means both, shown through
 * stars[0], stars[1] and stars[2]. The buttons load the start screen or reload the current scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class LevelFinishOptions : MonoBehaviour
{
    public List<Image> stars;
    int collectedStars;
    Scene scene;
    public Animator animatorStar;
    public static bool backFromGame;
    public GameObject inGameBackground;
    public Animator animatorInGameBackground;
    public Text collectedCrystalText, collectedMedallionText;
    private int numberCrystals, numberMedallions;
    public Animator animatorCrystalText, animatorMedallionText;
    public AudioSource victorySoundSource;
    AudioSource source;
    public AudioClip crystalCountSound, medallionCountSound, stampStar1Sound, stampStar2Sound, stampStar3Sound;
    public AudioMixer masterMixer;

    /// <summary>
    /// Crystal totals per level, indexed by selectedLevel - 1; level 1 has none.
    /// </summary>
    private int[] crystalsInLevels = new int[] {0, 30, 40, 30, 40, 35, 40, 35, 35, 30, //10 levels
                                  30, 30, 35, 40, 30, 30, 25, 30, 30, 30,  //20 levels
                                  30, 30, 30, 30, 30, 30, 40, 40, 30, 50, //30 levels
                                  30, 30, 40, 30, 40};

    void Awake()
    {
        source = GetComponent<AudioSource>();
        scene = SceneManager.GetActiveScene();
        backFromGame = true;


        // Awake shows zero collected until OnLevelFinish replaces the counters.
        collectedCrystalText.text = "00/" + crystalsInLevels[LevelSelectionOptions.selectedLevel - 1].ToString("##");
        collectedMedallionText.text = "0/3";
    }

    public void OnLevelFinish(int collectedCrystals, int collectedMedallions)
    {


        backFromGame = true;

        // GetFloat also returns 0 for a missing key, so an unset scoreVol preference lowers the
        // mixer's scoreVol parameter to -10 as well.
        if (PlayerPrefs.GetFloat("scoreVol") == 0f)
        {
            masterMixer.SetFloat("scoreVol", -10f);
        }


        bool crystalsOk = false;
        bool medallionsOk = false;
        numberCrystals = collectedCrystals;
        numberMedallions = collectedMedallions;
        // Starting from the stored value means a star earned in an earlier run is never lost.
        collectedStars = DataManager.starsOfLevel[LevelSelectionOptions.selectedLevel - 1];

        collectedCrystalText.text = "0/" + crystalsInLevels[LevelSelectionOptions.selectedLevel - 1].ToString("##");
        collectedMedallionText.text = "0/3";

        inGameBackground.SetActive(true);
        animatorInGameBackground.Play("anim_inGameBackground_FadeIn");

        gameObject.SetActive(true);
        victorySoundSource.Play();

        // Stars earned earlier are shown at once, and the crystal or medallion counter behind such
        // a star is forced to full, so StampStar animates only stars still hidden.
        if (collectedStars >= 1)
        {
            stars[0].gameObject.SetActive(true);
        }

        if (collectedStars == 2 || collectedStars == 4)
        {
            stars[1].gameObject.SetActive(true);
            numberCrystals = crystalsInLevels[LevelSelectionOptions.selectedLevel - 1];
            collectedCrystalText.text = crystalsInLevels[LevelSelectionOptions.selectedLevel - 1].ToString() + "/" + crystalsInLevels[LevelSelectionOptions.selectedLevel - 1].ToString();

        }

        if (collectedStars == 3 || collectedStars == 4)
        {
            stars[2].gameObject.SetActive(true);
            numberMedallions = 3;
            collectedMedallionText.text = "3/3";
        }

        if (collectedMedallions == 3)
        {
            medallionsOk = true;
        }

        if (collectedCrystals == crystalsInLevels[LevelSelectionOptions.selectedLevel - 1])
        {
            crystalsOk = true;
        }

        //First time playing, no crystals or medallions collected or stars earned
        if (LevelSelectionOptions.selectedLevel == 1)
        {
            // Level 1 therefore always saves 4, and StampStar leaves its counter texts untouched.
            crystalsOk = true;
            medallionsOk = true;
        }

        // Merge examples: stored 0 with neither goal gives 1, stored 3 with neither stays 3,
        // stored 2 with only medallions becomes 4, and stored 3 with only crystals becomes 4.
        if (crystalsOk == false && medallionsOk == false)
        {
            if (collectedStars == 0)
            {
                collectedStars = 1;
            }

        }
        else if (crystalsOk == true && medallionsOk == false)
        {
            if (collectedStars == 3 || collectedStars == 4)
            {
                collectedStars = 4;
            }
            else
            {
                collectedStars = 2;
            }

        }
        else if (crystalsOk == false && medallionsOk == true)
        {
            if (collectedStars == 2 || collectedStars == 4)
            {
                collectedStars = 4;
            }
            else
            {
                collectedStars = 3;
            }

        }
        else
        {
            collectedStars = 4;
        }

        // StampStar reads collectedStars after its 0.5 s wait, by which time the merged value
        // above is final.
        StartCoroutine(StampStar());

        DataManager.SaveData(collectedStars);
        // LoadData replaces the static arrays with the ones just written to the file.
        DataManager.LoadData();




    }

    IEnumerator StampStar()
    {
        yield return new WaitForSeconds(0.5f);

        if (LevelSelectionOptions.selectedLevel != 1)
        {
            if (!stars[1].gameObject.activeSelf)
            {
                // "D2" pads to two digits, so 7 of 30 shows as 07/30.
                collectedCrystalText.text = numberCrystals.ToString("D2") + "/" + crystalsInLevels[LevelSelectionOptions.selectedLevel - 1].ToString();
            }
        }

        if (LevelSelectionOptions.selectedLevel != 1)
        {
            if (!stars[2].gameObject.activeSelf)
            {
                collectedMedallionText.text = numberMedallions.ToString() + "/3";
            }
        }

        // New stars are stamped centre, left, right; left and right first wait 0.35 s, and each
        // sound plays 0.25 s after its animation starts.
        if (collectedStars >= 1)
        {
            if (!stars[0].gameObject.activeSelf)
            {
                source.volume = 0.5f;
                stars[0].gameObject.SetActive(true);
                animatorStar.Play("anim_Star_Center");
                yield return new WaitForSeconds(0.25f);
                source.PlayOneShot(stampStar1Sound, 1f);
            }
        }

        if (collectedStars == 2 || collectedStars == 4)
        {
            if (!stars[1].gameObject.activeSelf)
            {
                source.volume = 0.5f;
                yield return new WaitForSeconds(0.35f);
                stars[1].gameObject.SetActive(true);
                animatorStar.Play("anim_Star_Left");
                yield return new WaitForSeconds(0.25f);
                source.PlayOneShot(stampStar2Sound, 1f);
            }
        }

        if (collectedStars == 3 || collectedStars == 4)
        {
            if (!stars[2].gameObject.activeSelf)
            {
                source.volume = 0.5f;
                yield return new WaitForSeconds(0.35f);
                stars[2].gameObject.SetActive(true);
                animatorStar.Play("anim_Star_Right");
                yield return new WaitForSeconds(0.25f);
                source.PlayOneShot(stampStar3Sound, 1f);
            }
        }


    }

    public void OnClickOKButton()
    {
        SceneManager.LoadScene("_Start_Screen", LoadSceneMode.Single);
    }

    public void OnClickRetryButton()
    {
        SceneManager.LoadScene(scene.name, LoadSceneMode.Single);
    }




}
