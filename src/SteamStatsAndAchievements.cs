using Steamworks;
using UnityEngine;

/// <summary>
/// Unlocks Steam achievements by name. Lives on the GameController prefab; does nothing while
/// Steam is not initialized.
/// </summary>
public class SteamStatsAndAchievements : MonoBehaviour
{
	/// <summary>
	/// Each name is the achievement's API name on Steam.
	/// </summary>
	public enum Achievement
	{
		ACH_RESIDENT_EVIL_VO,
		ACH_FLASHLIGHT,
		ACH_ENTER_RANCH,
		ACH_REACH_DUSK,
		ACH_REACH_NIGHT,
		ACH_REACH_MORNING,
		ACH_COLLECT_4_TAPES,
		ACH_COLLECT_8_TAPES,
		ACH_COLLECT_ALL_TAPES,
		ACH_SEAL,
		ACH_CHAPEL,
		ACH_BASEBALL,
		ACH_PREGNANCY_TEST,
		ACH_SPEEDRUN_20_MINUTES,
	};

	/// <summary>
	/// Sets the achievement and stores the stats so it is sent at once.
	/// </summary>
	public void UnlockAchievementByName(Achievement achievement)
	{
		if (!SteamManager.Initialized)
		{
			return;
		}

		SteamUserStats.SetAchievement(achievement.ToString());
		SteamUserStats.StoreStats();
		Debug.Log("Unlocked achievement " + achievement);
	}
}
