/*
 * Loads the Exercise scene, or the scene named in Global.preSceneName, on request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SwitchScene : MonoBehaviour {

	public void ExerciseScene () {
		SceneManager.LoadScene ("Exercise");
	}

	public void PreviewScene () {
		SceneManager.LoadScene (Global.preSceneName);
	}
}
