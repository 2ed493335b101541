/*
 * Generator that stays off until the player hands in, through the inventory, the item whose name
 * matches keyName. Accepting it shows a toast, plays the startup clip and, after that clip's
 * length, switches the source to the loop clip. It also sets active, which CHGeneratorAndNotes
 * polls. Only active is saved, keyed by the parent object's name, and loading an active generator
 * restarts the loop clip without the startup sound.
 */
using System.Collections;
using UnityEngine;

public class Generator : MonoBehaviour, IInteractable, IReceiveInventoryItem, IManagedStrings, ISaveLoad
{
	public string displayName;

	public string keyName;

	public string inactiveText;

	public bool active;

	public Toast toast;

	public string activateText;

	public string activatedText;

	public string displayNameID;

	public string activateTextID;

	public string activatedTextID;

	public string inactiveTextID;

	public string wrongItemText;

	public string wrongItemTextID;

	public AudioSource audio;

	public AudioClip startupClip;

	public AudioClip loopClip;

	private void Start()
	{
		GameController.gc.save.RegisterSaveObject(this);
		GameController.gc.strings.RegisterManageStringObject(this);
		toast = GetComponent<Toast>();
		audio = GetComponent<AudioSource>();
	}

	public string GetDisplayName()
	{
		return displayName;
	}

	/// <summary>
	/// An inactive generator opens the inventory with itself as receiver; an active one only shows
	/// the already-running text.
	/// </summary>
	public void OnInteract()
	{
		if (!active)
		{
			toast.SetText(inactiveText);
			toast.CreateToastUI(UIToast.ToastPosition.Inventory);
			GameController.gc.pc.inventory.OpenInventoryWithReceivingItem(this);
		}
		else
		{
			toast.SetText(activatedText);
			toast.CreateToastUI(UIToast.ToastPosition.Default);
		}
	}

	/// <summary>
	/// Waits the startup clip's length so the loop clip begins as the startup sound ends; whether
	/// it repeats depends on the AudioSource's loop setting.
	/// </summary>
	public IEnumerator LoopGeneratorSound()
	{
		yield return new WaitForSeconds(startupClip.length);
		audio.clip = loopClip;
		audio.Play();
		yield return null;
	}

	public virtual void ReceiveInventoryItem(InventoryItem item)
	{
		if (item.name == keyName)
		{
			toast.SetText(activateText);
			toast.CreateToastUI(UIToast.ToastPosition.Default);
			audio.PlayOneShot(startupClip);
			StartCoroutine(LoopGeneratorSound());
			active = true;
			// Only an item with this exact name is removed from the inventory; any other accepted
			// key stays with the player.
			if (item.name == "gascan")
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

	public void LoadStrings()
	{
		displayName = GameController.gc.strings.GetString(displayNameID);
		activateText = GameController.gc.strings.GetString(activateTextID);
		activatedText = GameController.gc.strings.GetString(activatedTextID);
		inactiveText = GameController.gc.strings.GetString(inactiveTextID);
		wrongItemText = GameController.gc.strings.GetString(wrongItemTextID);
	}

	public void OnSave(string file)
	{
		// Generators are told apart in the save only by their parent's name.
		ES2.Save(active, file + "?tag=generator_" + transform.parent.name + "_active");
		Debug.Log("Saving: generator_" + transform.parent.name + "_active");
	}

	public void OnLoad(string file)
	{
		active = ES2.Load<bool>(file + "?tag=generator_" + transform.parent.name + "_active");
		Debug.Log("Loading: generator_" + transform.parent.name + "_active");
		if (active)
		{
			StartCoroutine(LoopGeneratorSound());
		}
	}
}
