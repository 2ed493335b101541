/*
 * Tracks the player's progress around four numbered plates and unlocks the baseball achievement
 * when a lap closes back at plate 1. Touching plates out of order resets progress.
 */
using UnityEngine;

public class BaseballDiamond : MonoBehaviour
{
	public Collider homePlate;

	public Collider firstBase;

	public Collider secondBase;

	public Collider thirdBase;

	public int currentBase;

	private void Start()
	{
		currentBase = 0;
	}

	/// <summary>
	/// Example: plates 1, 2, 3, 4 and then 1 again unlocks the achievement, while 1 then 3 resets
	/// to 0. At 4, any plate but 1 is ignored.
	/// </summary>
	public void UpdateCurrentBase(int newPlateNum)
	{
		if (newPlateNum == currentBase)
		{
			return;
		}
		if (currentBase == 0)
		{
			if (newPlateNum == 1)
			{
				currentBase = 1;
			}
			return;
		}
		if (currentBase > 0 && currentBase <= 3)
		{
			if (newPlateNum == currentBase + 1)
			{
				currentBase = newPlateNum;
			}
			else
			{
				currentBase = 0;
			}
			return;
		}
		if (currentBase == 4 && newPlateNum == 1)
		{
			Debug.Log("You ran the bases!");
			currentBase = 0;
			if (SteamManager.Initialized)
			{
				GameController.gc.steamStats.UnlockAchievementByName(SteamStatsAndAchievements.Achievement.ACH_BASEBALL);
			}
		}
	}
}
