/*
 * Watches the pickup on the same object. Once it is picked up, this plays music, fades to black
 * for four seconds, frees the cursor and loads the demo_end scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DemoEndTrigger : MonoBehaviour
{
	public InventoryItemPickup key;

	private bool ending;

	private void Start()
	{
		key = GetComponent<InventoryItemPickup>();
	}

	private void Update()
	{
		if (key.pickedUp && !ending)
		{
			// Set before starting, so the coroutine starts only once.
			ending = true;
			StartCoroutine(EndDemo());
		}
	}

	public IEnumerator EndDemo()
	{
		GameController.gc.music.StartMusic("minimal");
		StartCoroutine(GameController.gc.FadeToBlack(4f));
		yield return new WaitForSeconds(4f);
		GameController.gc.pc.fpcontroller.m_MouseLook.SetCursorLock(false);
		SceneManager.LoadScene("demo_end");
		yield return null;
	}
}
