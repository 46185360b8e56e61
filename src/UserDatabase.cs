using System;

/// <summary>
/// The saved progress: the star code of each level and the star total of each area.
/// </summary>
[Serializable]
public class UserDatabase
{
    public int[] starsOfLevel;
    public int[] starsOfArea;
}
