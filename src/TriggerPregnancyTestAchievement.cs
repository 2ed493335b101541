/*
 * Unlocks the pregnancy-test achievement once the linked object's toast is read, then removes this
 * component. It removes itself at Start if Steam reports the achievement already earned.
 */
using Steamworks;
using UnityEngine;

public class TriggerPregnancyTestAchievement : MonoBehaviour
{
	public ExaminableObject pregnancyTest;

	private bool achieved;

	private void Start()
	{
		if (SteamManager.Initialized)
		{
			SteamUserStats.GetAchievement("ACH_PREGNANCY_TEST", out achieved);
		}
		if (achieved)
		{
			Destroy(this);
		}
	}

	public void Update()
	{
		if (pregnancyTest.toast.hasBeenRead)
		{
			if (SteamManager.Initialized)
			{
				GameController.gc.steamStats.UnlockAchievementByName(SteamStatsAndAchievements.Achievement.ACH_PREGNANCY_TEST);
			}
			Destroy(this);
		}
	}
}
