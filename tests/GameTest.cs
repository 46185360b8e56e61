using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh in its own data folder, and fails when a script threw.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Engine.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        DataManager.ResetData();
        Host.Start();
    }

    public void Dispose()
    {
        Directory.Delete(Application.persistentDataPath, true);
        Assert.Equal(0, Engine.Errors);
    }

    protected static string SaveFile => Path.Combine(Application.persistentDataPath, "savedData.dat");

    protected static void Run(params string[] commands)
    {
        Array.ForEach(commands, Host.Command);
    }

    protected static GameObject Find(string name)
    {
        return Engine.Objects.First(o => o.name == name);
    }

    protected static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    protected static string Text(string name)
    {
        return Get<UnityEngine.UI.Text>(name).text;
    }

    /// <summary>
    /// Chooses the level as its button on the level selection would, locked or not, and runs the
    /// level's first frame.
    /// </summary>
    protected static void Play(int level)
    {
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            SceneManager.LoadScene("_Start_Screen");
        }
        Engine.Frame(() => Get<LevelSelectionOptions>("Canvas").OnClickLevelButton(level));
        Engine.Frame();
    }

    /// <summary>
    /// What the commands write to standard output: the log and the loudspeaker.
    /// </summary>
    protected static string Output(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Saves a star code for each level, as finishing it would.
    /// </summary>
    protected static void Save(params (int level, int code)[] codes)
    {
        foreach ((int level, int code) in codes)
        {
            LevelSelectionOptions.selectedLevel = level;
            DataManager.SaveData(code);
        }
    }
}
