using System;
using Rewired;
using UnityEngine;

/// <summary>
/// Turns the player from the look axes: yaw on the player's body, pitch on the camera, the pitch
/// clamped. Also locks or frees the cursor. Owned by the FirstPersonController.
/// </summary>
[Serializable]
public class MouseLook
{
	public float XSensitivity = 2f;

	public float YSensitivity = 2f;

	public bool clampVerticalRotation = true;

	public float MinimumX = -90f;

	public float MaximumX = 90f;

	public bool lockCursor = true;

	/// <summary>
	/// Set by scripts that rotate the player themselves; the next look starts again from the
	/// player's and camera's rotations at that time.
	/// </summary>
	public bool manuallyRotated;

	private bool initialised;

	private Quaternion characterTargetRot;

	private float cameraPitch;

	private Quaternion lastCharacterRot;

	private Quaternion lastCameraRot;

	/// <summary>
	/// Takes the current rotations as the starting point for looking.
	/// </summary>
	public void Init(Transform character, Transform camera)
	{
		characterTargetRot = character.localRotation;
		cameraPitch = NormalizeAngle(camera.localEulerAngles.x);
		lastCharacterRot = character.localRotation;
		lastCameraRot = camera.localRotation;
		initialised = true;
		manuallyRotated = false;
	}

	/// <summary>
	/// Applies one frame of look input. A rotation set by anyone else since the last call (a ladder,
	/// a loaded save, a tween) is taken over rather than undone.
	/// </summary>
	public void LookRotation(Transform character, Transform camera)
	{
		if (!initialised || manuallyRotated
			|| !SameRotation(character.localRotation, lastCharacterRot)
			|| !SameRotation(camera.localRotation, lastCameraRot))
		{
			Init(character, camera);
		}

		Player player = ReInput.players.GetPlayer(0);
		float yaw = player.GetAxis("Look Horizontal") * XSensitivity;
		float pitch = player.GetAxis("Look Vertical") * YSensitivity;

		characterTargetRot = characterTargetRot * Quaternion.Euler(0f, yaw, 0f);

		// Looking up is a negative rotation about the camera's x axis.
		cameraPitch -= pitch;
		if (clampVerticalRotation)
		{
			cameraPitch = Mathf.Clamp(cameraPitch, MinimumX, MaximumX);
		}

		character.localRotation = characterTargetRot;
		camera.localRotation = Quaternion.Euler(cameraPitch, 0f, 0f);

		lastCharacterRot = character.localRotation;
		lastCameraRot = camera.localRotation;
	}

	/// <summary>
	/// true locks the cursor to the window and hides it; false frees and shows it.
	/// </summary>
	public void SetCursorLock(bool value)
	{
		lockCursor = value;
		if (value)
		{
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
		}
		else
		{
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
		}
	}

	/// <summary>
	/// Euler angles come back in 0..360; pitch is kept in -180..180 so the clamp works both ways.
	/// </summary>
	private static float NormalizeAngle(float angle)
	{
		angle %= 360f;
		if (angle > 180f)
		{
			angle -= 360f;
		}
		else if (angle < -180f)
		{
			angle += 360f;
		}
		return angle;
	}

	private static bool SameRotation(Quaternion a, Quaternion b)
	{
		float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		return Math.Abs(dot) > 0.99999f;
	}
}
