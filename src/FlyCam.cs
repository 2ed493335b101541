/*
 * Moves and turns this transform as a free camera from Rewired player 0's input each LateUpdate.
 * Look axes rotate it about its own axes. Move axes translate it along its facing and right
 * vectors at a speed chosen by the Sprint and FlyCamSlow buttons. FlyCamUp and FlyCamDown move it
 * along its own up, and a button toggles cursor lock.
 */
using Rewired;
using UnityEngine;

public class FlyCam : MonoBehaviour
{
	private float rotationX;

	private float rotationY;

	public float cameraSensitivity = 90f;

	public float climbSpeed = 4f;

	public float normalMoveSpeed = 10f;

	public float slowMoveFactor = 0.25f;

	public float fastMoveFactor = 3f;

	private void Start()
	{
	}

	private void LateUpdate()
	{
		// Absolute axes such as a stick report a rate, so they are scaled by frame time and
		// sensitivity; relative axes such as mouse delta already hold this frame's motion.
		// Example: stick at 1, sensitivity 90, 60 fps gives 1.5° this frame.
		if (ReInput.players.GetPlayer(0).GetAxisCoordinateMode("Look Horizontal") == AxisCoordinateMode.Absolute)
		{
			rotationX = ReInput.players.GetPlayer(0).GetAxis("Look Horizontal") * Time.deltaTime * cameraSensitivity;
		}
		else
		{
			rotationX = ReInput.players.GetPlayer(0).GetAxis("Look Horizontal");
		}
		if (ReInput.players.GetPlayer(0).GetAxisCoordinateMode("Look Vertical") == AxisCoordinateMode.Absolute)
		{
			rotationY = ReInput.players.GetPlayer(0).GetAxis("Look Vertical") * Time.deltaTime * cameraSensitivity;
		}
		else
		{
			rotationY = ReInput.players.GetPlayer(0).GetAxis("Look Vertical");
		}
		// This limits one frame's pitch step, not the total pitch, since rotationY is reassigned
		// every frame and applied incrementally.
		rotationY = Mathf.Clamp(rotationY, -90f, 90f);
		transform.localRotation *= Quaternion.Euler(0f, rotationX, 0f);
		transform.localRotation *= Quaternion.Euler(-rotationY, 0f, 0f);
		// Sprint is checked first and wins over FlyCamSlow. With the defaults, speeds are 30, 2.5
		// or 10 units per second at full axis.
		if (ReInput.players.GetPlayer(0).GetButton("Sprint"))
		{
			transform.position += transform.forward * (normalMoveSpeed * fastMoveFactor) * ReInput.players.GetPlayer(0).GetAxis("Move Vertical") * Time.deltaTime;
			transform.position += transform.right * (normalMoveSpeed * fastMoveFactor) * ReInput.players.GetPlayer(0).GetAxis("Move Horizontal") * Time.deltaTime;
		}
		else if (ReInput.players.GetPlayer(0).GetButton("FlyCamSlow"))
		{
			transform.position += transform.forward * (normalMoveSpeed * slowMoveFactor) * ReInput.players.GetPlayer(0).GetAxis("Move Vertical") * Time.deltaTime;
			transform.position += transform.right * (normalMoveSpeed * slowMoveFactor) * ReInput.players.GetPlayer(0).GetAxis("Move Horizontal") * Time.deltaTime;
		}
		else
		{
			transform.position += transform.forward * normalMoveSpeed * ReInput.players.GetPlayer(0).GetAxis("Move Vertical") * Time.deltaTime;
			transform.position += transform.right * normalMoveSpeed * ReInput.players.GetPlayer(0).GetAxis("Move Horizontal") * Time.deltaTime;
		}
		// Climbing ignores the speed modifiers; holding both up and down cancels out.
		if (ReInput.players.GetPlayer(0).GetButton("FlyCamUp"))
		{
			transform.position += transform.up * climbSpeed * Time.deltaTime;
		}
		if (ReInput.players.GetPlayer(0).GetButton("FlyCamDown"))
		{
			transform.position -= transform.up * climbSpeed * Time.deltaTime;
		}
		// GetButtonDown is true only on the press, so the lock flips once per press.
		if (ReInput.players.GetPlayer(0).GetButtonDown("FlyCamLockCursor"))
		{
			Screen.lockCursor = !Screen.lockCursor;
		}
	}
}
