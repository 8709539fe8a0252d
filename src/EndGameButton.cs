using UnityEngine;
using UnityEngine.SceneManagement;
using Vuforia;
public class EndGameButton : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update () {

	}

	public void btnContinue()
	{
        // Reloading the active scene by name restarts it from its initial state.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

}
