/*
 * Sends the device's unique identifier to RequestHttp's active check as soon as the component
 * starts.
 */
using UnityEngine;

public class AppController : MonoBehaviour {

	public RequestHttp requestHttp;

	void Start () {
		sendRequestCheckActiveOrNot ();
	}

	public void sendRequestCheckActiveOrNot () {
		requestHttp.sendReQuestCheckActiveMacID (SystemInfo.deviceUniqueIdentifier);
	}
}
