/*
 * Holds settings and player progression helpers in one object that persists across level loads and
 * is reached through the static Instance, which Awake assigns. It maps the loaded scene name to a
 * Map value. It also turns the saved experience total from DataFile into a level from 0 to 15 and
 * into the threshold for the next level. SiSProperties.unlockAll forces both values to the top.
 */
using System.Globalization;
using UnityEngine;

public class SetOfOptions : MonoBehaviour
{
    /// <summary>
    /// Holds whichever SetOfOptions ran Awake last; it is null until then.
    /// </summary>
    private static SetOfOptions _instance = null;

    public static SetOfOptions Instance
    {
        get { return _instance; }
    }

    public int sceneIndex = -1;
    public bool playAgain;
    public int gemsPathIdx;

    public NumberFormatInfo scoreFormat = new NumberFormatInfo();

    public bool bonusMode = false;
    public bool unlockablesMode = false;

    public enum Map : int
    {
        Miami = 0,
        NY = 1,
        LA = 2,
        None = 3
    }

#region Unity events

    void Awake()
    {
        // Every Awake overwrites _instance, so a copy created in a later scene takes over the
        // static reference.
        DontDestroyOnLoad(this.gameObject);
        _instance = this;
        // Both separators are '.', so formatting 1234567 with "N0" gives 1.234.567.
        scoreFormat.NumberGroupSeparator = ".";
        scoreFormat.NumberDecimalSeparator = ".";
    }

#endregion

    public Map GetCurrentMap()
    {
        // Compares the exact loaded scene name; any other name gives Map.None.
        if (Application.loadedLevelName == "maiami_01")
        {
            return Map.Miami;
        }
        else if (Application.loadedLevelName == "NY_01")
        {
            return Map.NY;
        }
        else if (Application.loadedLevelName == "LA_01")
        {
            return Map.LA;
        }
        return Map.None;
    }
    
    public int GetPlayerLevel()
    {
        // Levels begin at 1000, 4000 and 10000 XP, then every 5000 up to 30000 and every 10000 up
        // to 100000; for example, 12000 XP is level 4. Negative XP matches no branch and stays at
        // 1.
        int xp = DataFile.Instance.XpPoints;
        int level = 1;

        if (xp >= 0 && xp < 1000)
        {
            level = 1;
        }
        else if (xp >= 1000 && xp < 4000)
        {
            level = 2;
        }
        else if (xp >= 4000 && xp < 10000)
        {
            level = 3;
        }
        else if (xp >= 10000 && xp < 15000)
        {
            level = 4;
        }
        else if (xp >= 15000 && xp < 20000)
        {
            level = 5;
        }
        else if (xp >= 20000 && xp < 25000)
        {
            level = 6;
        }
        else if (xp >= 25000 && xp < 30000)
        {
            level = 7;
        }
        else if (xp >= 30000 && xp < 40000)
        {
            level = 8;
        }
        else if (xp >= 40000 && xp < 50000)
        {
            level = 9;
        }
        else if (xp >= 50000 && xp < 60000)
        {
            level = 10;
        }
        else if (xp >= 60000 && xp < 70000)
        {
            level = 11;
        }
        else if (xp >= 70000 && xp < 80000)
        {
            level = 12;
        }
        else if (xp >= 80000 && xp < 90000)
        {
            level = 13;
        }
        else if (xp >= 90000 && xp < 100000)
        {
            level = 14;
        }
        else if (xp >= 100000)
        {
            level = 15;
        }

        // A player with zero XP who has not watched the tutorial is level 0.
        if (!DataFile.Instance.WatchedTutorial && xp==0)
            level = 0;
					
		// unlockAll is applied last, so it overrides the tutorial case.
		if (SiSProperties.Instance.unlockAll)
			level = 15;

        return level;
    }

    public int NextXP()
    {
        // Returns the threshold that ends the current level; for example, 12000 XP gives 15000.
        // From 90000 upward the result stays 100000, so at level 15 it no longer exceeds the
        // player's XP.
        int xp = DataFile.Instance.XpPoints;
        int next_xp = 1;

        if (xp < 1000)
        {
            next_xp = 1000;
        }
        else if (xp >= 1000 && xp < 4000)
        {
            next_xp = 4000;
        }
        else if (xp >= 4000 && xp < 10000)
        {
            next_xp = 10000;
        }
        else if (xp >= 10000 && xp < 15000)
        {
            next_xp = 15000;
        }
        else if (xp >= 15000 && xp < 20000)
        {
            next_xp = 20000;
        }
        else if (xp >= 20000 && xp < 25000)
        {
            next_xp = 25000;
        }
        else if (xp >= 25000 && xp < 30000)
        {
            next_xp = 30000;
        }
        else if (xp >= 30000 && xp < 40000)
        {
            next_xp = 40000;
        }
        else if (xp >= 40000 && xp < 50000)
        {
            next_xp = 50000;
        }
        else if (xp >= 50000 && xp < 60000)
        {
            next_xp = 60000;
        }
        else if (xp >= 60000 && xp < 70000)
        {
            next_xp = 70000;
        }
        else if (xp >= 70000 && xp < 80000)
        {
            next_xp = 80000;
        }
        else if (xp >= 80000 && xp < 90000)
        {
            next_xp = 90000;
        }
        else if (xp >= 90000)
        {
            next_xp = 100000;
        }

        if (SiSProperties.Instance.unlockAll)
            next_xp = 100000;

        return next_xp;
    }

}
