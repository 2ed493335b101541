using Rewired;
using UnityEngine;

/// <summary>
/// Walks the player from the move axes (Sprint runs) and turns them through m_MouseLook, only
/// while the player state allows it: Normal, or NoInteract while a tape plays. NoMovement, NoInput
/// and Paused hold the player still.
/// </summary>
public class FirstPersonController : MonoBehaviour
{
	public MouseLook m_MouseLook = new MouseLook();

	[SerializeField]
	private float m_WalkSpeed = 3f;

	[SerializeField]
	private float m_RunSpeed = 6f;

	/// <summary>
	/// Off in the game; the debug menu turns it on.
	/// </summary>
	public bool m_allowJumping;

	[SerializeField]
	private float m_JumpSpeed = 5f;

	[SerializeField]
	private float m_Gravity = 9.81f;

	[SerializeField]
	private Camera m_Camera;

	private PlayerStateManager m_State;

	private bool m_Jumping;

	private float m_VerticalSpeed;

	private float m_GroundY;

	private void Awake()
	{
		if (m_Camera == null)
		{
			m_Camera = GetComponentInChildren<Camera>();
		}
		m_State = GetComponentInParent<PlayerStateManager>();
	}

	private void Start()
	{
		if (m_Camera != null)
		{
			m_MouseLook.Init(transform, m_Camera.transform);
		}
	}

	private void Update()
	{
		// A jump in progress still lands even if control is taken away mid-air.
		UpdateJump();

		if (!CanMove())
		{
			return;
		}

		if (m_Camera != null)
		{
			m_MouseLook.LookRotation(transform, m_Camera.transform);
		}

		Player player = ReInput.players.GetPlayer(0);
		float horizontal = player.GetAxis("Move Horizontal");
		float vertical = player.GetAxis("Move Vertical");

		// Diagonal input is no faster than straight input.
		float length = (float)System.Math.Sqrt(horizontal * horizontal + vertical * vertical);
		if (length > 1f)
		{
			horizontal /= length;
			vertical /= length;
		}

		float speed = player.GetButton("Sprint") ? m_RunSpeed : m_WalkSpeed;

		// Moves along the ground plane whatever the body's tilt.
		Vector3 forward = Flatten(transform.forward);
		Vector3 right = Flatten(transform.right);

		transform.position += (forward * vertical + right * horizontal) * speed * Time.deltaTime;

		if (m_allowJumping && !m_Jumping && player.GetButtonDown("Jump"))
		{
			m_Jumping = true;
			m_VerticalSpeed = m_JumpSpeed;
			m_GroundY = transform.position.y;
		}
	}

	/// <summary>
	/// The speed used while Sprint is held.
	/// </summary>
	public void SetRunSpeed(float speed)
	{
		m_RunSpeed = speed;
	}

	private void UpdateJump()
	{
		if (!m_Jumping)
		{
			return;
		}

		m_VerticalSpeed -= m_Gravity * Time.deltaTime;
		Vector3 position = transform.position;
		position.y += m_VerticalSpeed * Time.deltaTime;
		if (position.y <= m_GroundY)
		{
			position.y = m_GroundY;
			m_Jumping = false;
			m_VerticalSpeed = 0f;
		}
		transform.position = position;
	}

	/// <summary>
	/// The direction's horizontal part with unit length, or zero when it points straight up or down.
	/// </summary>
	private static Vector3 Flatten(Vector3 direction)
	{
		float length = (float)System.Math.Sqrt(direction.x * direction.x + direction.z * direction.z);
		if (length < 0.0001f)
		{
			return new Vector3(0f, 0f, 0f);
		}
		return new Vector3(direction.x / length, 0f, direction.z / length);
	}

	private bool CanMove()
	{
		PlayerStateManager state = m_State;
		if (state == null && GameController.gc != null && GameController.gc.pc != null)
		{
			state = GameController.gc.pc.state;
		}
		if (state == null)
		{
			return true;
		}

		PlayerStateManager.PlayerState current = state.GetCurrentState();
		return current == PlayerStateManager.PlayerState.Normal || current == PlayerStateManager.PlayerState.NoInteract;
	}
}
