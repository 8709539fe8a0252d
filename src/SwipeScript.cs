/*
 * Relays each swipe reported by SwipeManager's static event to the matching inspector UnityEvent;
 * any other direction value is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SwipeScript : MonoBehaviour {
	public UnityEvent swipeLeft;
	public UnityEvent swipeRight;
	public UnityEvent swipeUp;
	public UnityEvent swipeDown;
	// Use this for initialization
	void Start () {
		SwipeManager.OnSwipeDetected += OnSwipeDetected;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnDestroy () {
		// Unsubscribing from the static event stops it calling a destroyed component.
		SwipeManager.OnSwipeDetected -= OnSwipeDetected;
	}

	private void OnSwipeDetected(Swipe direction){
		Debug.Log (direction);

		switch (direction) {
		case Swipe.Left:
			swipeLeft.Invoke();
			break;
		case Swipe.Right:
			swipeRight.Invoke();
			break;
		case Swipe.Up:
			swipeUp.Invoke();
			break;
		case Swipe.Down:
			swipeDown.Invoke();
			break;
		}
	}


}
