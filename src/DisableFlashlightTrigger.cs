/*
 * When the player first enters this trigger, it marks the flashlight as disabled in the bunker and
 * flickers the light, which ends switched off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisableFlashlightTrigger : MonoBehaviour
{
    // Component References
    public Flashlight flashlight;
    public bool hasBeenTriggered;

    private void OnTriggerEnter(Collider collider) {
        if (collider.CompareTag("Player")) {
            // hasBeenTriggered lets the flicker run only on the first entry.
            if (!hasBeenTriggered) {
                hasBeenTriggered = true;
                flashlight.disabledInBunker = true;
                StartCoroutine(FlickerLight(false));
            }
        }
    }

    /// <summary>
    /// stayOnWhenComplete sets the light's final state after flickering; the trigger above passes
    /// false.
    /// </summary>
    public IEnumerator FlickerLight(bool stayOnWhenComplete) {
        float timeSinceStarted = 0;

        // Each wait of 0.05–0.3 s is added to the counter, so the flicker lasts about half a second.
        while (timeSinceStarted < 0.5) {
            float wait = UnityEngine.Random.Range(0.05f, 0.3f);
            timeSinceStarted += wait;
            yield return new WaitForSeconds(wait);
            // Each pass toggles the light, so the number of toggles depends on the random waits:
            // waits of 0.2, 0.2 and 0.15 s give three toggles.
            flashlight.flashLight.enabled = !flashlight.flashLight.enabled;
        }

        if (stayOnWhenComplete) {
            flashlight.flashLight.enabled = true;
        } else {
            flashlight.flashLight.enabled = false;
        }
    }
}
