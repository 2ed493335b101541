using Steamworks;
using UnityEngine;

/// <summary>
/// Starts the Steam client API when it wakes. Lives on the GameController prefab; only the first
/// live copy counts, later copies (destroyed with their GameController) are ignored.
/// </summary>
public class SteamManager : MonoBehaviour
{
	private static SteamManager instance;

	private bool initialized;

	/// <summary>
	/// True once SteamAPI.Init has succeeded for the live SteamManager; false without a Steam
	/// client.
	/// </summary>
	public static bool Initialized
	{
		get
		{
			return instance != null && instance.initialized;
		}
	}

	private void Awake()
	{
		if (instance != null && instance != this)
		{
			return;
		}

		instance = this;
		initialized = SteamAPI.Init();
		Debug.Log(initialized ? "Steam initialized" : "Steam not running, achievements are off");
	}

	/// <summary>
	/// Callbacks such as the overlay opening are delivered from here.
	/// </summary>
	private void Update()
	{
		if (instance == this && initialized)
		{
			SteamAPI.RunCallbacks();
		}
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			if (initialized)
			{
				SteamAPI.Shutdown();
			}
			instance = null;
		}
	}
}
