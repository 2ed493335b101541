/*
 * Finds the inventory and map UIs at Start. After each frame's updates, it forces the player into
 * NoInput while any toast is open or the inventory is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{

    public List<UIToast> openToasts;

    public UIInventory inventory;
    public UIMap map;

	// Use this for initialization
	void Start ()
	{
        openToasts = new List<UIToast>();

        inventory = FindObjectOfType<UIInventory>();
        map = FindObjectOfType<UIMap>();

	}

    void LateUpdate()
    {
        if (openToasts.Count > 0 || inventory.active)
        {
            GameController.gc.pc.state.ChangePlayerState(PlayerStateManager.PlayerState.NoInput);
        }
    }
    
}
