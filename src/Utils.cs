/// <summary>
/// Shared enums for dialogs, promotions and rewards, plus Utils, static helpers that read and write
/// player values through CPlayerPrefs under fixed keys, many suffixed with a level number or
/// package name, and that fetch level data from MonoUtils.instance. The bool reads pass false as
/// their default explicitly; the other reads take whatever CPlayerPrefs returns for an unset key.
/// </summary>
public enum DialogShow {
    DONT_SHOW_IF_OTHERS_SHOWING,
    REPLACE_CURRENT,
    STACK,
    SHOW_PREVIOUS,
    OVER_CURRENT
}

public enum DialogType {
    QuitGame,
    Pause,
    Settings,
    YesNo,
    Ok,
    Shop,
    InviteFriends,
    PromoteQuit
}

public enum PromoteType
{
    QuitGame, Interstitial
}

public enum RewardType
{
	None, RemoveAds, Currency
}

public class Preference
{

}

public class Utils
{
    #region Preference

    public static int GetCurrentPage()
    {
        return CPlayerPrefs.GetInt("current_page");
    }

    public static void SetCurrentPage(int page)
    {
        CPlayerPrefs.SetInt("current_page", page);
    }
    
	public static int GetProgress(int level)
	{
		// The key holds the level number, e.g. level 3 reads "progress_level_3".
		return CPlayerPrefs.GetInt("progress_level_" + level);
	}
	
	public static void SetProgress(int level, int progress)
	{
		CPlayerPrefs.SetInt("progress_level_" + level, progress);
	}
	
	public static int GetNumDiamond(int level)
	{
		return CPlayerPrefs.GetInt ("diamond_level_" + level);
	}
	
	public static void SetNumDiamond(int level, int numDiamond)
	{
		CPlayerPrefs.SetInt ("diamond_level_" + level, numDiamond);
	}
	
	/// <summary>
	/// Read then write: a stored count of 2 becomes 3.
	/// </summary>
	public static void IncreaseNumAttempts(int level)
	{
		int numAttempts = GetNumAttempts(level);
		CPlayerPrefs.SetInt ("num_attempt_level_" + level, numAttempts + 1);
	}
	
	public static int GetNumAttempts(int level)
	{
		return CPlayerPrefs.GetInt("num_attempt_level_" + level);
	}

	public static void SetAskRateTime()
	{
		// Stores the time from CUtils.GetCurrentTime as a double.
		CPlayerPrefs.SetDouble ("ask_rate_time", CUtils.GetCurrentTime());
	}
	
	public static double GetAskRateTime()
	{
		return CPlayerPrefs.GetDouble ("ask_rate_time");
	}

    public static void SetBonusReceive(bool isReceived)
    {
        CPlayerPrefs.SetBool("receive_bonus", isReceived);
    }

    public static bool IsBonusReceived()
    {
        return CPlayerPrefs.GetBool("receive_bonus", false);
    }

	/// <summary>
	/// One flag per package name, stored under "is_received_award_" plus the name.
	/// </summary>
	public static bool IsReceivedAward(string packageName)
	{
        return CPlayerPrefs.GetBool("is_received_award_" + packageName, false);
	}
	
	public static void ReceiveAward(string packageName)
	{
        CPlayerPrefs.SetBool("is_received_award_" + packageName, true);
	}
	#endregion

	public static MyLevel GetLevel(int levelIndex)
	{
		// With 5 levels, index 5 or higher returns null instead of throwing.
		if (levelIndex < MonoUtils.instance.myLevels.Length)
			return MonoUtils.instance.myLevels[levelIndex];
		return null;
	}
	
	public static int GetCurrentLevelIndex()
	{
		return CPlayerPrefs.GetInt("current_level_index");
	}
	
	public static void SetCurrentLevelIndex(int levelIndex)
	{
		CPlayerPrefs.SetInt("current_level_index", levelIndex);
	}
}
