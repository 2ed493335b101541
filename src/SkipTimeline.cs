/*
 * Lets player 0's Pause button jump a playing timeline to its end. SkipAndEvaluateTimeline sets
 * the time to the duration, evaluates that final frame so its state is applied, stops the
 * director, and then sends SkipToEnd to this GameObject's components.
 */
using UnityEngine;
using Rewired;

public class SkipTimeline : MonoBehaviour {

	public UnityEngine.Playables.PlayableDirector playableDirector;

	// Use this for initialization
	void Start () {
		playableDirector = GetComponent <UnityEngine.Playables.PlayableDirector> ();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (playableDirector.state == UnityEngine.Playables.PlayState.Playing) {
			if (ReInput.players.GetPlayer (0).GetButtonDown ("Pause")) {
				SkipAndEvaluateTimeline ();
			}
		}
	}

	public void SkipAndEvaluateTimeline () {
		Debug.Log ("skipping to end of " + playableDirector);
		playableDirector.time = playableDirector.duration;
		playableDirector.Evaluate ();
		playableDirector.Stop ();
		SendMessage ("SkipToEnd");

	}
}
