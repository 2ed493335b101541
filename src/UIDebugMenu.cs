/*
 * Debug panel whose public methods serve as cheat handlers acting on the player controller and
 * scene objects. Start hides it by turning off its image and child buttons. ShowDebugMenu and
 * CloseDebugMenu switch those back, along with the player's input state and cursor lock. The fly
 * cam and super speed toggles each flip between two fixed settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDebugMenu : MonoBehaviour
{
	public bool active;

	public Text text;

	public Button[] buttons;

	public int yOffset;

	[SerializeField]
	private GameObject canvas;

	[SerializeField]
	private RectTransform rect;

	[SerializeField]
	private Image image;

	private bool superSpeedActive;

	private void Start()
	{
		canvas = GameObject.Find("DebugCanvas");
		rect = GetComponent<RectTransform>();
		image = GetComponentInChildren<Image>();
		// Collected before the buttons are deactivated below, since GetComponentsInChildren skips
		// inactive objects by default.
		buttons = GetComponentsInChildren<Button>();
		active = false;
		image.enabled = false;
		foreach (Button button in buttons)
		{
			button.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
	}

	private void ShowDebugMenu()
	{
		active = true;
		image.enabled = true;
		foreach (Button button in buttons)
		{
			button.gameObject.SetActive(true);
		}
		GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInput);
		GameController.gc.pc.fpcontroller.m_MouseLook.SetCursorLock(false);
	}

	private void CloseDebugMenu()
	{
		active = false;
		image.enabled = false;
		foreach (Button button in buttons)
		{
			button.gameObject.SetActive(false);
		}
		GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.Normal);
		GameController.gc.pc.fpcontroller.m_MouseLook.SetCursorLock(true);
	}

	public void DebugUnlockDoor()
	{
		// Casts from the screen centre up to the player's interact range; the Door must be on the
		// object the ray reports. A hit on something that isn't a door logs nothing.
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
		RaycastHit hitInfo;
		if (Physics.Raycast(ray, out hitInfo, GameController.gc.pc.interactRange))
		{
			if (hitInfo.transform.GetComponent<Door>())
			{
				Door door = hitInfo.transform.GetComponent<Door>();
				door.UnlockDoor();
				Debug.Log("Unlocked " + door.GetDisplayName());
			}
		}
		else
		{
			Debug.Log("No door detected.");
		}
	}

	public void DebugGiveFlashlightBatteries()
	{
		FindObjectOfType<Flashlight>().hasBatteries = true;
	}

	public void DebugGiveMap()
	{
		UIMap map = FindObjectOfType<UIMap>();
		map.obtained = true;
	}

	public void DebugAllowJumping()
	{
		GameController.gc.pc.fpcontroller.m_allowJumping = true;
	}

	public void DebugEnableFlyCam()
	{
		if (!GameController.gc.pc.flycam.enabled)
		{
			GameController.gc.pc.fpcontroller.enabled = false;
			GameController.gc.pc.flycam.enabled = true;
		}
		else
		{
			GameController.gc.pc.fpcontroller.enabled = true;
			GameController.gc.pc.flycam.enabled = false;
		}
	}

	public void DebugSuperSpeed()
	{
		if (!superSpeedActive)
		{
			GameController.gc.pc.fpcontroller.SetRunSpeed(20f);
			superSpeedActive = true;
		}
		else
		{
			// Switching off writes a fixed 6 rather than the speed in use before.
			GameController.gc.pc.fpcontroller.SetRunSpeed(6f);
			superSpeedActive = false;
		}
	}
}
