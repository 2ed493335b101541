/*
 * Interactable switch for a mine elevator. When the elevator is idle and powered, it starts it;
 * when idle and unpowered, it plays the elevator's no-power clip and shows a localized toast;
 * while the elevator is busy, it does nothing. Its texts are filled in by the string manager it
 * registers with.
 */
using UnityEngine;

public class ElevatorSwitch : MonoBehaviour, IInteractable, IManagedStrings
{
	public MineElevator elevator;

	public string displayName;

	public string displayNameID;

	public string inactiveText;

	public string inactiveTextID;

	public Toast toast;

	private void Start()
	{
		GameController.gc.strings.RegisterManageStringObject(this);
	}

	private void Update()
	{
	}

	public string GetDisplayName()
	{
		return displayName;
	}

	public void OnInteract()
	{
		if (!elevator.busy && elevator.active)
		{
			elevator.StartElevator();
		}
		else if (!elevator.busy && !elevator.active)
		{
			elevator.audioSource.PlayOneShot(elevator.noPowerClip);
			toast.SetText(inactiveText);
			toast.CreateToastUI(UIToast.ToastPosition.Default);
		}
	}

	public void LoadStrings()
	{
		displayName = GameController.gc.strings.GetString(displayNameID);
		inactiveText = GameController.gc.strings.GetString(inactiveTextID);
	}
}
