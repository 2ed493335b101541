/*
 * Loads the compound scene by way of a loading scene and publishes the load progress as a
 * percentage. LoadScene starts a coroutine that first loads "loading" fully and then loads
 * "compound", updating LoadingProgress each frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class SceneLoaderAsync : MonoBehaviour {

	private float _loadingProgress;
	public enum LoadType {New, FromSave}

	public float LoadingProgress {
		get{ return _loadingProgress; }
	}

	public void LoadScene(LoadType loadType){
		StartCoroutine (LoadScenesInOrder (loadType));
	}

	IEnumerator LoadScenesInOrder(LoadType loadType){
		yield return SceneManager.LoadSceneAsync("loading");
		yield return StartCoroutine(LoadScene("compound", loadType));
	}

	IEnumerator LoadScene(string sceneName, LoadType loadType){
		AsyncOperation asyncScene = SceneManager.LoadSceneAsync (sceneName);

		// Holding activation makes Unity stop reporting progress at 0.9 until activation is
		// allowed.
		asyncScene.allowSceneActivation = false;

		while (!asyncScene.isDone) {
			// Dividing by 0.9 maps that range to 0–100; for example, 0.45 gives 50.
			_loadingProgress = Mathf.Clamp01 (asyncScene.progress / 0.9f) * 100;

			if (asyncScene.progress >= 0.9f) {
				asyncScene.allowSceneActivation = true;
			}
			yield return null;
		}
	}


}
