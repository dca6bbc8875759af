using UnityEngine;

// This is a wrapper class for the PlayerPrefs API.
class PlayerPrefsMgr
{
    /// <summary>
    /// Ranks are stored 1-based, from 1 to MAX_RANKS. The ranking arrays below are sized
    /// MAX_RANKS + 1 to match.
    /// </summary>
    public const int MAX_RANKS = 10;    // Max # of ranks (Change this only if you know what you are doing)
    public const int MAX_ACHIEVEMENTS = 13;     // Max # of achievements (Change this only if you know what you are doing)
    /// <summary>
    /// PlayerPrefs has no bool type, so flags are stored as ints. Any stored value other than 1
    /// reads as false.
    /// </summary>
    private const int TRUE = 1;         // This is used as a replacement for `true` when saving bools in PlayerPrefs
    private const int FALSE = 0;        // This is used as a replacement for `false` when saving bools in PlayerPrefs

    /* DATABASE */
    private const string ACCOUNT = "Account_";
    private const string WORLD = "_World_";
    private const string LEVEL = "_Level_";
    private const string NAME = "_Name";
    private const string IS_LOCKED = "_isLocked";
    private const string TOTAL_SCORE = "_TotalScore";
    private const string SCORE = "_Score";
    private const string PLAYTHROUGH = "_Playthrough";
    private const string BEST_TIME = "_BestTime";
    private const string IS_SENT = "_isSent";

    private const string GAME = "Game_";       // This is used better organize data by separating them into appropriate sections
    private const string IS_SFX_MUTE = "isSFXMute";
    private const string IS_BGM_MUTE = "isBGMMute";
    private const string IS_FIRST_RUN = "isFirstRun";
    private const string IS_RATE_APP_DONE = "isRateAppDone";
    private const string IS_TUTORIAL_DONE = "isTutorialDone";
    private const string RUN_COUNTER = "RunCounter";

    private const string RANK = "Rank_";
    private const string ACHIEVEMENT = "Achievement_";

    private const string GAMEPLAY_MODE = "Gameplay_Mode";

    /* GAME */
    #region Game Functions
    public GameMgr.GameplayMode GameplayMode
    {
        // A stored 1 means LINE_RESETS. A missing key or any other value means LINE_PERSISTS.
        get { return (PlayerPrefs.GetInt(GAME + GAMEPLAY_MODE, FALSE) == TRUE) ? GameMgr.GameplayMode.LINE_RESETS : GameMgr.GameplayMode.LINE_PERSISTS; }
        set { PlayerPrefs.SetInt(GAME + GAMEPLAY_MODE, (value == GameMgr.GameplayMode.LINE_RESETS) ? TRUE : FALSE); }
    }

    public bool isSFXMute
    {
        get { return PlayerPrefs.GetInt(GAME + IS_SFX_MUTE, FALSE) == TRUE; }
        set { PlayerPrefs.SetInt(GAME + IS_SFX_MUTE, (value) ? TRUE : FALSE); }
    }

    public bool isBGMMute
    {
        get { return PlayerPrefs.GetInt(GAME + IS_BGM_MUTE, FALSE) == TRUE; }
        set { PlayerPrefs.SetInt(GAME + IS_BGM_MUTE, (value) ? TRUE : FALSE); }
    }

    public bool isFirstRun
    {
        // Defaults to TRUE, so a fresh install reports a first run until something sets it false.
        get { return PlayerPrefs.GetInt(GAME + IS_FIRST_RUN, TRUE) == TRUE; }
        set { PlayerPrefs.SetInt(GAME + IS_FIRST_RUN, (value) ? TRUE : FALSE); }
    }

    public bool isRateAppDone
    {
        get { return PlayerPrefs.GetInt(GAME + IS_RATE_APP_DONE, FALSE) == TRUE; }
        set { PlayerPrefs.SetInt(GAME + IS_RATE_APP_DONE, (value) ? TRUE : FALSE); }
    }

    public bool isTutorialDone
    {
        get { return PlayerPrefs.GetInt(GAME + IS_TUTORIAL_DONE, FALSE) == TRUE; }
        set { PlayerPrefs.SetInt(GAME + IS_TUTORIAL_DONE, (value) ? TRUE : FALSE); }
    }

    public int RunCounter
    {
        // Nothing in this class increments it. Callers read it, add to it and write it back.
        get { return PlayerPrefs.GetInt(GAME + RUN_COUNTER, 0); }
        set { PlayerPrefs.SetInt(GAME + RUN_COUNTER, value); }
    }
    #endregion

    /* ACHIEVEMENT */
    #region Achievement Functions
    public void SetAchievementIsLocked(int p_achievementID, bool p_isLocked)
    {
        // IDs above MAX_ACHIEVEMENTS are logged and not stored. The key for ID 5 is
        // "Game_Achievement_5".
        if (p_achievementID <= MAX_ACHIEVEMENTS)    // Check for exceeding max array size
        {
            PlayerPrefs.SetInt(GAME + ACHIEVEMENT + p_achievementID, (p_isLocked ? TRUE : FALSE));
        }
        else
        {
            Debug.Log("ID exceeds max achievements.");  // This will show warning message & prevent the game from crashing
        }
    }

    public bool GetAchievementIsLocked(int p_achievementID)
    {
        // A missing key reads as locked, so every achievement starts locked.
        return (PlayerPrefs.GetInt(GAME + ACHIEVEMENT + p_achievementID, TRUE) == TRUE) ? true : false;
    }

    public bool[] GetAllAchievementsIsLocked()
    { 
        // Index 0 is unused and always false. IDs run from 1 to MAX_ACHIEVEMENTS.
        bool[] achievementArray = new bool[MAX_ACHIEVEMENTS + 1];
        
        for (int i = 1; i <= MAX_ACHIEVEMENTS; i++)
        {
            achievementArray[i] = (PlayerPrefs.GetInt(GAME + ACHIEVEMENT + i, TRUE) == TRUE) ? true : false; 
        }

        return achievementArray;
    }

    public void PrintAllAchievementsIsLocked()
    {
        bool[] achievementArrayList = GetAllAchievementsIsLocked();

        for (int i = 1; i < achievementArrayList.Length; i++)
        {
            Debug.Log("Achievement " + i + ": " + achievementArrayList[i]);
        }
    }
    #endregion

    /* RANKING */
    #region Ranking Functions
    public bool CheckForRanking(int p_score)
    {
         int[] rankingScores = GetRankingScores();

         for (int i = 1; i <= MAX_RANKS; i++)
         {
             // True if the score beats any stored entry. Empty slots hold 0, so any positive score
             // ranks while a slot is still free.
             if (p_score > rankingScores[i])
             {
                 return true;
             }
         }

         return false;
    }

    public void RegisterToRanking(string p_name, int p_score)
    {
        // Both lists are read before anything is written. Shifting entries down therefore copies
        // the old values, not ones already overwritten in this loop.
        int[] rankingScores = GetRankingScores();
        string[] rankingNames = GetRankingNames();

        for (int i = 1; i <= MAX_RANKS; i++)
        {
            if (p_score > rankingScores[i])
            {
                // Every entry from rank i onward moves one place lower. The old rank MAX_RANKS
                // entry lands under rank MAX_RANKS + 1, which the list getters never read.
                for (int j = i; j <= MAX_RANKS; j++)
                {
                    SetRankName(j + 1, rankingNames[j]);
                    SetRankScore(j + 1, rankingScores[j]);
                }
                // The isSent flags move down with their entries, from the bottom up so that
                // none is overwritten before it is copied.
                for (int j = MAX_RANKS; j >= i; j--)
                {
                    SetRankisSent(j + 1, GetRankisSent(j));
                }
                SetRankName(i, p_name);
                SetRankScore(i, p_score);
                SetRankisSent(i,false);

                return;
            }
        }
    }

    public void PrintRanking()
    {
        int[] rankingScores = GetRankingScores();
        string[] rankingNames = GetRankingNames();

        for (int i = 1; i <= MAX_RANKS; i++)
        {
            Debug.Log(string.Format("Rank {0}: {1} --- {2}", i, rankingNames[i], rankingScores[i]));
        }
    }

    // Use GetRankingScores() or GetRankingNames() to retrieve more efficiently
    // Use this only if you want to read a single rank
    public string GetRankName(int p_rank)
    {
        // Unset ranks read as "EMPTY" with score 0.
        return PlayerPrefs.GetString(GAME + RANK + p_rank.ToString() + NAME, "EMPTY");
    }

    // Use SetRankName() method with a loop if you want to set many ranks
    public void SetRankName(int p_rank, string p_name)
    {
        PlayerPrefs.SetString(GAME + RANK + p_rank.ToString() + NAME, p_name);
    }

    // Use GetRankingScores() or GetRankingNames() to retrieve more efficiently
    // Use this only if you want to read a single rank
    public int GetRankScore(int p_rank)
    {
        return PlayerPrefs.GetInt(GAME + RANK + p_rank.ToString() + SCORE, 0);
    }

    // Use SetRankScore() method with a loop if you want to set many ranks
    public void SetRankScore(int p_rank, int p_score)
    {
        PlayerPrefs.SetInt(GAME + RANK + p_rank.ToString() + SCORE, p_score);
    }

    public bool GetRankisSent(int p_rank)
    {
        // A missing key counts as sent. Within this class only RegisterToRanking writes false.
        return PlayerPrefs.GetInt(GAME + RANK + p_rank.ToString() + IS_SENT, TRUE) == TRUE;
    }

    public void SetRankisSent(int p_rank,bool p_isSent)
    {
        PlayerPrefs.SetInt(GAME + RANK + p_rank.ToString() + IS_SENT, p_isSent? TRUE:FALSE);
    }

    public string[] GetRankingNames()
    {
        // Index 0 is unused. Ranks fill indices 1 to MAX_RANKS.
        string[] rankingNamesArray = new string[MAX_RANKS + 1];

        for (int i = 1; i <= MAX_RANKS; i++)
        {
            rankingNamesArray[i] = PlayerPrefs.GetString(GAME + RANK + i.ToString() + NAME, "EMPTY");
        }

        return rankingNamesArray;
    }

   public int[] GetRankingScores()
    {
        int[] rankingScoresArray = new int[MAX_RANKS + 1];

        for (int i = 1; i <= MAX_RANKS; i++)
        {
            rankingScoresArray[i] = PlayerPrefs.GetInt(GAME + RANK + i.ToString() + SCORE, 0);
        }

        return rankingScoresArray;
    }
    #endregion

    /* ACCOUNT */
    #region Account Functions
    public string GetAccountName(int p_accountID)
    {
        return PlayerPrefs.GetString(ACCOUNT + p_accountID.ToString() + NAME, string.Empty);
    }

    public void SetAccountName(int p_accountID, string p_name)
    {
        PlayerPrefs.SetString(ACCOUNT + p_accountID.ToString() + NAME, p_name);
    }

    public bool GetWorldIsLocked(int p_accountID, int p_world)
    {
        // Worlds default to locked. Account keys carry no "Game_" prefix.
        return PlayerPrefs.GetInt(ACCOUNT + p_accountID + WORLD + p_world + IS_LOCKED, TRUE) == TRUE;
    }

    public void SetWorldIsLocked(int p_accountID, int p_world, bool p_isLocked)
    {
        PlayerPrefs.SetInt(ACCOUNT + p_accountID + WORLD + p_world + IS_LOCKED, (p_isLocked) ? TRUE : FALSE);
    }

    public float GetWorldTotalScore(int p_accountID, int p_world)
    {
        return PlayerPrefs.GetFloat(ACCOUNT + p_accountID + WORLD + p_world + TOTAL_SCORE, 0.0f);
    }

    public void SetWorldTotalScore(int p_accountID, int p_world, float p_totalScore)
    {
        PlayerPrefs.SetFloat(ACCOUNT + p_accountID + WORLD + p_world + TOTAL_SCORE, p_totalScore);
    }

    public bool GetLevelIsLocked(int p_accountID, int p_world, int p_level)
    {
        return PlayerPrefs.GetInt(ACCOUNT + p_accountID + WORLD + p_world + LEVEL + p_level + IS_LOCKED, TRUE) == TRUE;
    }

    public void SetLevelIsLocked(int p_accountID, int p_world, int p_level, bool p_isLocked)
    {
        PlayerPrefs.SetInt(ACCOUNT + p_accountID + WORLD + p_world + LEVEL + p_level + IS_LOCKED, (p_isLocked) ? TRUE : FALSE);
    }

    public int GetLevelScore(int p_accountID, int p_world, int p_level)
    {
        // Keys nest account, world and level. The score for account 1, world 2, level 3 is stored
        // under "Account_1_World_2_Level_3_Score".
        return PlayerPrefs.GetInt(ACCOUNT + p_accountID + WORLD + p_world + LEVEL + p_level + SCORE, 0);
    }

    public void SetLevelScore(int p_accountID, int p_world, int p_level, int p_score)
    {
        PlayerPrefs.SetInt(ACCOUNT + p_accountID + WORLD + p_world + LEVEL + p_level + SCORE, p_score);
    }

    public int GetLevelPlaythrough(int p_accountID, int p_world, int p_level)
    {
        return PlayerPrefs.GetInt(ACCOUNT + p_accountID + WORLD + p_world + LEVEL + p_level +  PLAYTHROUGH, 0);
    }

    public void SetLevelPlaythrough(int p_accountID, int p_world, int p_level, int p_playthrough)
    {
        PlayerPrefs.SetInt(ACCOUNT + p_accountID + WORLD + p_world + LEVEL + p_level + PLAYTHROUGH, p_playthrough);
    }

    public float GetLevelBestTime(int p_accountID, int p_world, int p_level)
    {
        // A level with no saved time reports a best time larger than any real time.
        return PlayerPrefs.GetFloat(ACCOUNT + p_accountID + WORLD + p_world + LEVEL + p_level + BEST_TIME, float.MaxValue);
    }

    public void SetLevelBestTime(int p_accountID, int p_world, int p_level, float p_bestTime)
    {
        PlayerPrefs.SetFloat(ACCOUNT + p_accountID + WORLD + p_world + LEVEL + p_level + BEST_TIME, p_bestTime);
    }
    #endregion
}
