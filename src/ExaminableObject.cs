/*
 * Interactable that shows a localized description toast, or an unlit message when it needs light
 * and has none. Light counts if the player's flashlight is active or the assigned requiredLight is
 * enabled.
 */
using UnityEngine;

public class ExaminableObject : MonoBehaviour, IInteractable, IManagedStrings
{
	public Toast toast;

	[SerializeField]
	private string displayName;

	public string displayNameID;

	public string descriptionTextID;

	public string unLitTextID;

	[SerializeField]
	public bool needsLightToExamine;

	[SerializeField]
	public bool isExaminable;

	public Light requiredLight;

	public string descriptionText;

	public string unLitText;

	private void Start()
	{
		toast = GetComponent<Toast>();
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
		if (needsLightToExamine)
		{
			// isExaminable is recomputed on each interaction, so a value set beforehand is
			// overwritten.
			isExaminable = DetermineIfExaminable();
		}
		else
		{
			isExaminable = true;
		}
		if (isExaminable)
		{
			toast.SetText(descriptionText);
			toast.CreateToastUI(UIToast.ToastPosition.Default);
		}
		else
		{
			toast.SetText(unLitText);
			toast.CreateToastUI(UIToast.ToastPosition.Default);
		}
	}

	/// <summary>
	/// Returns true whenever no light is required, so it can be called without checking
	/// needsLightToExamine first.
	/// </summary>
	public bool DetermineIfExaminable()
	{
		if (needsLightToExamine)
		{
			if (GameController.gc.pc.flashlight.active || requiredLight.enabled)
			{
				return true;
			}
			return false;
		}
		return true;
	}

	public void LoadStrings()
	{
		displayName = GameController.gc.strings.GetString(displayNameID);
		descriptionText = GameController.gc.strings.GetString(descriptionTextID);
		unLitText = GameController.gc.strings.GetString(unLitTextID);
	}
}
