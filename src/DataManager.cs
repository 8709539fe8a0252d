/*
 * Stores the activation code, email and number as PlayerPrefs strings, writing them to disk after
 * each one; Awake sets the static instance.
 */
using UnityEngine;

public class DataManager : MonoBehaviour {

	public static DataManager instance;

	void Awake () {
		instance = this;
	}

	public void saveActiveCode (string code) {
		Save ("activeCode", code);
	}

	public void saveEmail (string email) {
		Save ("email", email);
	}

	public void saveNumber (string number) {
		Save ("number", number);
	}

	void Save (string key, string value) {
		PlayerPrefs.SetString (key, value);
		PlayerPrefs.Save ();
	}
}
