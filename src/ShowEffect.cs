using UnityEngine;

public class ShowEffect : MonoBehaviour {
	public GameObject effect;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Spawns effect at ControlTarget.Target and parents it there so it moves with that target.
	/// </summary>
	public void Show(){
		var ins = (GameObject)Instantiate(effect);
		ins.transform.position = ControlTarget.Target.transform.position;
		ins.transform.SetParent(ControlTarget.Target.transform);
	}
}
