using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MemoryTrigger6 : MonoBehaviour
{
    public MemoryTrigger5 prevTrigger;
    public Door aheadDoor;
    public Door behindDoor;
    public bool triggered;
    public Terrain terrain;
    public TerrainCollider terrainCol;


    void OnTriggerEnter(Collider collider)
    {
      // Fires only after the previous memory trigger has fired, so the two scenes always play in
      // order.
      if(triggered == false && prevTrigger.triggered == true && collider.CompareTag("Player"))
      {
        triggered = true;
        StartCoroutine(PlayMemorySequence());
      }

    }
    public IEnumerator PlayMemorySequence()
    {
      //lock doors
      behindDoor.LockDoor();
      aheadDoor.LockDoor();

      //turn off colliders on door and play spooky music to cover terrain removal stutter
      aheadDoor.GetComponent<Collider>().enabled = false;
      GameController.gc.music.StartMusic("climax");
      // For these three seconds both doors are locked and the door ahead has no collider.
      yield return new WaitForSeconds(3);

      //turn on door col
      aheadDoor.GetComponent<Collider>().enabled = true;

      //unlock door
      aheadDoor.UnlockDoor();

      //disable terrain
      terrain.enabled = false;
      terrainCol.enabled = false;
    }
}
