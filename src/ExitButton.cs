using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Needs an object tagged "switchScene" with a SwitchScene component present when Start runs.
/// </summary>
public class ExitButton : MonoBehaviour {

	private SwitchScene ss;

	// Use this for initialization
	void Start () 
	{
		ss = GameObject.FindGameObjectWithTag("switchScene").GetComponent<SwitchScene>();
		this.GetComponent<Button>().onClick.AddListener(() => { ss.PreviewScene(); });

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
