/*
 * Tests DataManager's save file and star totals, then lookups in the item, spell and talent
 * databases. Save sets the selected level before each SaveData call, and the tests check both the
 * static star arrays and the JSON in the save file. The tests call LoadData, SetData and ResetData
 * directly, so anything they throw fails the test.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void SaveDataTotalsTheAreasFromTheLevelCodesAndWritesThem()
    {
        // Twelve levels over four areas. Each area total is checked twice: once in DataManager's
        // array and once in the file read back through JsonUtility.
        Save((1, 0), (2, 1), (3, 2), (4, 3), (5, 4), (10, 1), (11, 4), (20, 1), (21, 2), (30, 1), (31, 4), (35, 2));

        Assert.Equal(new[] { 9, 4, 3, 5 }, DataManager.starsOfArea);
        UserDatabase saved = JsonUtility.FromJson<UserDatabase>(File.ReadAllText(SaveFile));
        Assert.Equal(DataManager.starsOfLevel, saved.starsOfLevel);
        Assert.Equal(new[] { 9, 4, 3, 5 }, saved.starsOfArea);
    }

    [Fact]
    public void LoadDataReplacesTheStarsButKeepsThemWhenTheFileDoesNotParse()
    {
        Save((1, 4));
        string saved = File.ReadAllText(SaveFile);
        // This truncated JSON does not parse, so the stub's FromJson throws ArgumentException. The
        // test expects LoadData to keep the earlier 4 in memory.
        File.WriteAllText(SaveFile, "{\"starsOfLevel\": [1, 2");
        DataManager.LoadData();
        Assert.Equal(4, DataManager.starsOfLevel[0]);

        // Each array that starts with 4 now starts with 2, and the file still parses. The reload
        // therefore has to replace level one's stars with 2.
        File.WriteAllText(SaveFile, saved.Replace("[4,", "[2,"));
        DataManager.LoadData();
        Assert.Equal(2, DataManager.starsOfLevel[0]);
    }

    [Fact]
    public void SetDataWritesOnlyWhereNoSaveExists()
    {
        DataManager.starsOfLevel[0] = 1;
        // GameTest's ResetData leaves no save, so this call writes 1. The second call finds the
        // file, and 1 must stay in it.
        DataManager.SetData();
        DataManager.starsOfLevel[0] = 4;
        DataManager.SetData();

        Assert.Equal(1, JsonUtility.FromJson<UserDatabase>(File.ReadAllText(SaveFile)).starsOfLevel[0]);
    }

    [Fact]
    public void ResetDataDeletesTheSaveAndClearsTheStars()
    {
        Save((1, 4), (11, 2));
        DataManager.ResetData();

        Assert.False(File.Exists(SaveFile));
        Assert.All(DataManager.starsOfLevel, stars => Assert.Equal(0, stars));
        Assert.All(DataManager.starsOfArea, stars => Assert.Equal(0, stars));
    }

    [Fact]
    public void DatabasesFindByIndexAndByFirstMatchingIdAndItemsCanBeAdded()
    {
        UIItemDatabase items = ScriptableObject.CreateInstance<UIItemDatabase>();
        // Two items share ID 9, so GetByID must return the first one, at index 1, not the one at
        // index 2.
        items.items = new[] { new UIItemInfo { ID = 5 }, new UIItemInfo { ID = 9 }, new UIItemInfo { ID = 9 } };
        Assert.Same(items.items[2], items.Get(2));
        Assert.Same(items.items[1], items.GetByID(9));
        Assert.Null(items.GetByID(7));
        UIItemInfo added = new UIItemInfo { ID = 7 };
        // Add grows the array from three entries to four, and ID 7 can then be found.
        items.Add(added);
        Assert.Equal(4, items.items.Length);
        Assert.Same(added, items.GetByID(7));

        UISpellDatabase spells = ScriptableObject.CreateInstance<UISpellDatabase>();
        spells.spells = new[] { new UISpellInfo { ID = 3 }, new UISpellInfo { ID = 8 } };
        Assert.Same(spells.spells[0], spells.Get(0));
        Assert.Same(spells.spells[1], spells.GetByID(8));
        Assert.Null(spells.GetByID(4));

        UITalentDatabase talents = ScriptableObject.CreateInstance<UITalentDatabase>();
        talents.talents = new[] { new UITalentInfo { ID = 2 }, new UITalentInfo { ID = 6 } };
        Assert.Same(talents.talents[1], talents.Get(1));
        Assert.Same(talents.talents[0], talents.GetByID(2));
        Assert.Null(talents.GetByID(1));
    }
}
