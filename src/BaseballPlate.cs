/*
 * Reports this plate's number to the parent diamond each time a Player-tagged collider enters its
 * trigger.
 */
using UnityEngine;

public class BaseballPlate : MonoBehaviour
{
	public BaseballDiamond diamond;

	public int plateNum;

	private void Start()
	{
		diamond = GetComponentInParent<BaseballDiamond>();
	}

	private void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Player"))
		{
			diamond.UpdateCurrentBase(plateNum);
		}
	}
}
