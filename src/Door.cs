/*
 * Hinged door that swings its parent between closed and open rotations fixed in Start. Interacting
 * toggles it unless it is mid-swing or locked. A locked door shows a toast and opens the inventory
 * so a key can be handed to ReceiveInventoryItem. OpenDoor and the auto-close timer only set
 * isLerping and a start time; FixedUpdate then animates in the direction given by open. Only the
 * locked flag is saved, under a tag built from doorID.
 */
using UnityEngine;

public class Door : MonoBehaviour, IInteractable, IReceiveInventoryItem, IManagedStrings, ISaveLoad
{
	public enum DoorPivotVector
	{
		Up = 0,
		Down = 1,
		Left = 2,
		Right = 3,
		Forward = 4,
		Back = 5
	}

	/// <summary>
	/// Start turns this into pivotVector, the axis in the parent's local space that the door
	/// rotates about.
	/// </summary>
	public DoorPivotVector pivotChoice;

	public Vector3 pivotVector;

	public bool startOpen;

	public bool open;

	public string displayName;

	public Toast toast;

	public string lockedText;

	public string keyName;

	public string unlockingText;

	public string displayNameID;

	public string lockedTextID;

	public string unlockingTextID;

	public string wrongItemText;

	public string wrongItemTextID;

	[SerializeField]
	private Transform pivot;

	[SerializeField]
	private Collider col;

	[SerializeField]
	private float openAngle;

	[SerializeField]
	private Quaternion openRotation;

	[SerializeField]
	private Quaternion closedRotation;

	[SerializeField]
	private float transitionTime;

	[SerializeField]
	private float openTime;

	[SerializeField]
	private float timeStartedTransitioning;

	[SerializeField]
	private bool locked;

	[SerializeField]
	private string doorID;

	[SerializeField]
	private float currentOpenTime;

	public bool isLerping;

	public bool busy;

	public bool keepKeyAfterUnlocking;

	public AudioSource audio;

	public AudioClip[] openSounds;

	public AudioClip[] closeSounds;

	private void Start()
	{
		GameController.gc.save.RegisterSaveObject(this);
		GameController.gc.strings.RegisterManageStringObject(this);
		toast = GetComponent<Toast>();
		col = GetComponent<Collider>();
		audio = GetComponent<AudioSource>();
		isLerping = false;
		busy = false;
		// The parent is what rotates, so its origin acts as the hinge.
		pivot = transform.parent;
		switch (pivotChoice)
		{
		case DoorPivotVector.Forward:
			pivotVector = Vector3.forward;
			break;
		case DoorPivotVector.Back:
			pivotVector = Vector3.back;
			break;
		case DoorPivotVector.Left:
			pivotVector = Vector3.left;
			break;
		case DoorPivotVector.Right:
			pivotVector = Vector3.right;
			break;
		case DoorPivotVector.Up:
			pivotVector = Vector3.up;
			break;
		case DoorPivotVector.Down:
			pivotVector = Vector3.down;
			break;
		}
		// The current rotation becomes whichever state the door starts in, and the other state is
		// derived about the local axis. Example: openAngle 90, axis up, starting closed gives open
		// at 90° about the parent's own up; starting open puts closed at -90°.
		if (startOpen)
		{
			open = true;
			openRotation = pivot.rotation;
			closedRotation = pivot.rotation * Quaternion.AngleAxis(-openAngle, pivotVector);
		}
		else
		{
			open = false;
			closedRotation = pivot.rotation;
			openRotation = pivot.rotation * Quaternion.AngleAxis(openAngle, pivotVector);
		}
	}

	/// <summary>
	/// When openTime is non-zero an open door starts closing by itself after that many seconds.
	/// The count waits while the door swings, so a swing is never restarted midway.
	/// </summary>
	private void Update()
	{
		if (!open || openTime == 0f || isLerping)
		{
			return;
		}
		currentOpenTime += Time.deltaTime;
		if (currentOpenTime >= openTime)
		{
			currentOpenTime = 0f;
			// open is still true here, so FixedUpdate runs the closing branch.
			busy = true;
			isLerping = true;
			timeStartedTransitioning = Time.time;
		}
	}

	private void FixedUpdate()
	{
		if (!isLerping)
		{
			return;
		}
		if (open)
		{
			// Example: transitionTime 2 and 1 s elapsed give progress 0.5. Quaternion.Lerp clamps
			// progress above 1, so the last step lands on the end rotation.
			float elapsed = Time.time - timeStartedTransitioning;
			float progress = elapsed / transitionTime;
			pivot.rotation = Quaternion.Lerp(openRotation, closedRotation, progress);
			if (progress <= 1f && !audio.isPlaying && closeSounds.Length > 0)
			{
				int soundIndex = Random.Range(0, closeSounds.Length);
				audio.PlayOneShot(closeSounds[soundIndex]);
			}
			// The collider is off from halfway until the swing finishes, when it is re-enabled.
			if (progress >= 0.5f && col.enabled)
			{
				col.enabled = false;
			}
			if (!(progress >= 1f))
			{
				return;
			}
			open = false;
			busy = false;
			isLerping = false;
			currentOpenTime = 0f;
			col.enabled = true;
		}
		else
		{
			float elapsed = Time.time - timeStartedTransitioning;
			float progress = elapsed / transitionTime;
			pivot.rotation = Quaternion.Lerp(closedRotation, openRotation, progress);
			if (progress <= 1f && !audio.isPlaying && openSounds.Length > 0)
			{
				int soundIndex = Random.Range(0, openSounds.Length);
				audio.PlayOneShot(openSounds[soundIndex]);
			}
			if (progress >= 0.5f && col.enabled)
			{
				col.enabled = false;
			}
			if (progress >= 1f)
			{
				open = true;
				busy = false;
				isLerping = false;
				col.enabled = true;
			}
		}
	}

	public string GetDisplayName()
	{
		return displayName;
	}

	public void OnInteract()
	{
		// Ignored mid-swing, so a click can't reverse a moving door.
		if (!busy)
		{
			if (locked)
			{
				toast.SetText(lockedText);
				toast.CreateToastUI(UIToast.ToastPosition.Inventory);
				GameController.gc.pc.inventory.OpenInventoryWithReceivingItem(this);
			}
			else
			{
				OpenDoor();
			}
		}
	}

	/// <summary>
	/// Starts a swing from the current state: an open door closes and a closed one opens.
	/// </summary>
	public void OpenDoor()
	{
		isLerping = true;
		busy = true;
		timeStartedTransitioning = Time.time;
	}

	public void UnlockDoor()
	{
		if (locked)
		{
			locked = false;
		}
	}

	public void LockDoor()
	{
		locked = true;
	}

	public bool IsLocked()
	{
		return locked;
	}

	public bool IsOpen()
	{
		return open;
	}

	public bool IsBusy()
	{
		return busy;
	}

	public virtual void ReceiveInventoryItem(InventoryItem item)
	{
		// Matched by name only. A match unlocks without opening, so the player must interact
		// again.
		if (item.name == keyName)
		{
			toast.SetText(unlockingText);
			toast.CreateToastUI(UIToast.ToastPosition.Default);
			UnlockDoor();
			if (!keepKeyAfterUnlocking)
			{
				GameController.gc.pc.inventory.RemoveFromInventory(item);
			}
		}
		else
		{
			toast.SetText(wrongItemText);
			toast.CreateToastUI(UIToast.ToastPosition.Default);
		}
	}

	public virtual void LoadStrings()
	{
		displayName = GameController.gc.strings.GetString(displayNameID);
		lockedText = GameController.gc.strings.GetString(lockedTextID);
		unlockingText = GameController.gc.strings.GetString(unlockingTextID);
		wrongItemText = GameController.gc.strings.GetString(wrongItemTextID);
	}

	public void OnSave(string file)
	{
		// The open state isn't saved. The tag is doorID plus "_locked", so each door needs its own
		// doorID.
		ES2.Save(locked, file + "?tag=" + doorID + "_locked");
		Debug.Log("Saving: " + doorID + "_locked" + locked);
	}

	public void OnLoad(string file)
	{
		locked = ES2.Load<bool>(file + "?tag=" + doorID + "_locked");
		Debug.Log("Loading: " + doorID + "_locked = " + locked);
	}
}
