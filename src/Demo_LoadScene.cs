/*
 * Loads the scene named in the Inspector when invoked, ignoring an empty name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Demo_LoadScene : MonoBehaviour
{
    public string scene;

    public void LoadScene()
    {
        if (!string.IsNullOrEmpty(scene))
        {
            SceneManager.LoadScene(scene);
        }
    }
}
