/*
 * Instantiates the GameController prefab during Awake, but only when GameController.gc is still
 * null.
 */
using UnityEngine;

public class InitCompound : MonoBehaviour {
	public Transform gcPrefab;
	// Use this for initialization
	void Awake () {
		if (GameController.gc == null) {
			GameObject gcObject = Instantiate (gcPrefab).gameObject;	
			Debug.Log ("gc is null, instantiating " + gcObject.name);
		} 
	}
	
}
