/*
 * Holds per-level and per-area star values in static arrays and persists them as JSON in
 * savedData.dat under persistentDataPath through UserDatabase. SaveData stores one level's value,
 * rebuilds every area total from all 35 levels and writes the file. LoadData swaps in the arrays
 * read from the file, ResetData deletes the file and zeroes the arrays, and SetData writes only
 * when no file exists yet.
 */
using System;
using UnityEngine;

using System.IO;

public class DataManager : MonoBehaviour
{
    public static int[] starsOfLevel = new int[35];
    public static int[] starsOfArea = new int[4];

    void Awake()
    {
        LoadData();
    }

    public static void SaveData(int stars)
    {
        starsOfLevel[LevelSelectionOptions.selectedLevel - 1] = stars;
        
        // Totals are cleared and recomputed on every save, so repeated saves never double-count.
        Array.Clear(starsOfArea, 0, starsOfArea.Length);
        for (int i = 0; i < 35; i++)
        {
            int j;
            if (i < 10)
            {
                j = 0;
            }
            else if (i < 20)
            {
                j = 1;
            }
            else if (i < 30)
            {
                j = 2;
            }
            else
            {
                j = 3;
            }

            // Stored values map to area points as 0 to 0, 1 to 1, 2 or 3 to 2, and any other value
            // to 3, so ten levels stored as 4 give an area total of 30.
            if(starsOfLevel[i] == 0)
            {
                starsOfArea[j] += 0;
            }
            else if(starsOfLevel[i] == 1)
            {
                starsOfArea[j] += 1;
            }
            else if (starsOfLevel[i] == 2 || starsOfLevel[i] == 3)
            {
                starsOfArea[j] += 2;
            }
            else
            {
                starsOfArea[j] += 3;
            }

        }

        UserDatabase data = new UserDatabase();
        data.starsOfLevel = starsOfLevel;
        data.starsOfArea = starsOfArea;

        File.WriteAllText(Application.persistentDataPath + "/savedData.dat", JsonUtility.ToJson(data));
    }

    public static void LoadData()
    {
        if (File.Exists(Application.persistentDataPath + "/savedData.dat"))
        {
            UserDatabase data = null;
            try
            {
                // Malformed JSON raises ArgumentException and leaves data null, so the arrays
                // already in memory stay; on success the array lengths come from the file.
                data = JsonUtility.FromJson<UserDatabase>(File.ReadAllText(Application.persistentDataPath + "/savedData.dat"));
            }
            catch (ArgumentException)
            {
            }

            if (data != null)
            {
                starsOfLevel = data.starsOfLevel;
                starsOfArea = data.starsOfArea;
            }
        }
    }

    public static void ResetData()
    {
        if (File.Exists(Application.persistentDataPath + "/savedData.dat"))
        {
            File.Delete(Application.persistentDataPath + "/savedData.dat");
        }

        Array.Clear(starsOfLevel, 0, starsOfLevel.Length);
        Array.Clear(starsOfArea, 0, starsOfArea.Length);
    }

    public static void SetData()
    {
        if (!File.Exists(Application.persistentDataPath + "/savedData.dat"))
        {
            UserDatabase data = new UserDatabase();
            data.starsOfLevel = starsOfLevel;
            data.starsOfArea = starsOfArea;
            File.WriteAllText(Application.persistentDataPath + "/savedData.dat", JsonUtility.ToJson(data));
        }

    }
}
