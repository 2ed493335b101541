/*
 * Does nothing: Start and Update have empty bodies.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
