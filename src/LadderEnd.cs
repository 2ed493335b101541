/*
 * Climbs the player along a ladder in a coroutine. The player is snapped to startPosition, then
 * moved vertically past endPosition's height, then eased toward a point one unit in front of
 * endPosition (Up) or behind it (Down). During the climb, both ladder colliders, gravity and
 * player input are off. They are restored afterwards. The active flag acts as a lock: it blanks
 * the display name and stops OnInteract from starting another climb. Start caches the player
 * transform, controller and Rigidbody from the game controller, so it must run before OnInteract.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LadderEnd : MonoBehaviour, IInteractable, IManagedStrings {
  [SerializeField]
  private string displayName;

  [SerializeField]
  private string displayNameID;

  public bool active;

  public Transform startPosition;
  public Transform endPosition;

  public Collider startCollider;
  public Collider endCollider;

  public Transform player;
  public FirstPersonController controller;
  public Rigidbody rb;

  public float climbSpeed;

  public ClimbDirection thisDirection;

  void Start() {
    GameController.gc.strings.RegisterManageStringObject(this);
    player = GameController.gc.pc.transform;
    controller = GameController.gc.pc.fpcontroller;
    rb = controller.GetComponent<Rigidbody>();
  }

  /// <summary>
  /// Returns an empty string whenever the end is inactive, including while a climb is running.
  /// </summary>
  public string GetDisplayName() {
    if (active) {
      return displayName;
    } else {
      return string.Empty;
    }
  }

  public void OnInteract() {
    if (active) {
      StartCoroutine(ClimbLadder());
    }
  }

  public enum ClimbDirection {
    Up,
    Down,
  }

  public IEnumerator ClimbLadder() {
    // The pre-climb rotation is kept so it can be restored after an Up climb, or turned 180
    // degrees after a Down climb.
    Quaternion origPlayerRot = player.rotation;

    startCollider.enabled = false;
    endCollider.enabled = false;

    player.position = startPosition.position;
    player.rotation = startPosition.rotation;

    MouseLook mouseLook = controller.m_MouseLook;
    mouseLook.manuallyRotated = true;

    // Cleared before any movement and set again only after both phases finish. This makes a second
    // interaction mid-climb do nothing.
    active = false;
    rb.useGravity = false;

    GameController.gc.pc.state.ChangePlayerState(
        PlayerStateManager.PlayerState.NoInput
    );

    float finalY = endPosition.position.y;
    switch (thisDirection) {
      case ClimbDirection.Up:
        // The loop uses <=, so the player finishes above finalY by at most one step of climbSpeed
        // * deltaTime.
        while (player.position.y <= finalY) {
          // While the game is paused, the loop still yields each frame but does not move, so the
          // climb resumes from the same spot.
          if (!GameController.gc.isPaused()) {
            player.Translate(
                player.up * climbSpeed * Time.deltaTime,
                Space.World
            );
            Debug.Log("finalY: " + finalY + " currentY: " + player.position.y);
          }
          yield return null;
        }

        // One unit along endPosition's local forward axis, which is also scaled by that
        // transform's scale.
        Vector3 destination = endPosition.TransformPoint(Vector3.forward);
        // Each step is proportional to the remaining gap, so the approach slows down near the end.
        // For example, with climbSpeed 2 at 60 fps, each frame covers about 3% of the gap. The
        // loop stops within 0.1 units.
        while (Vector3.Distance(player.position, destination) >= 0.1f) {
          if (!GameController.gc.isPaused()) {
            Vector3 direction = destination - player.position;
            player.Translate(
                direction * climbSpeed * Time.deltaTime,
                Space.World
            );
            Debug.DrawRay(
                player.position,
                direction * climbSpeed * Time.deltaTime,
                Color.yellow,
                1f
            );
          }
          yield return null;
        }

        player.rotation = origPlayerRot;

        break;

      case ClimbDirection.Down:
        while (player.position.y >= finalY) {
          if (!GameController.gc.isPaused()) {
            player.Translate(
                -player.up * climbSpeed * Time.deltaTime,
                Space.World
            );
            Debug.Log("finalY: " + finalY + " currentY: " + player.position.y);
          }
          yield return null;
        }

        // A Down climb steps off toward a point one unit behind endPosition instead.
        destination = endPosition.TransformPoint(Vector3.back);
        while (Vector3.Distance(player.position, destination) >= 0.1f) {
          if (!GameController.gc.isPaused()) {
            Vector3 direction = destination - player.position;
            player.Translate(
                direction * climbSpeed * Time.deltaTime,
                Space.World
            );
            Debug.DrawRay(
                player.position,
                direction * climbSpeed * Time.deltaTime,
                Color.yellow,
                1f
            );
          }
          yield return null;
        }

        // Turns the player 180 degrees about their own Y axis relative to the rotation kept at the
        // start.
        player.rotation = (origPlayerRot * Quaternion.Euler(0f, 180f, 0f));

        break;
    }

    // Runs after either branch. An enum value other than Up or Down skips all movement but still
    // restores state here.
    active = true;
    GameController.gc.pc.state.ChangePlayerState(
        PlayerStateManager.PlayerState.Normal
    );
    rb.useGravity = true;
    startCollider.enabled = true;
    endCollider.enabled = true;
  }

  public void LoadStrings() {
    displayName = GameController.gc.strings.GetString(displayNameID);
  }
}
