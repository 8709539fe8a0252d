using UnityEngine;

/// <summary>
/// Holds a type label for the prefab; it has no behaviour of its own.
/// </summary>
public class TypePrefab : MonoBehaviour {

	public string type;

	// Use this for initialization
	void Start () {

		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
