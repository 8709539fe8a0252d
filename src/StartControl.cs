using UnityEngine;

public class StartControl : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Awake runs before any Start in the scene, so this flag is reset before those run.
		ControlManager.setFirstTrackFalse();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
