/*
 * Counts pending loads and shows a spinner while any are open: AddCount and MinusCount are meant
 * to be paired, and the object hides itself when the count reaches zero. Each call restarts a
 * timeout clock; if nothing changes within maxLoadingTime seconds, a warning popup appears and
 * closing it disables this object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingScript : MonoBehaviour {

	public Text txt;
	public Transform rotate;
	public int ID;
	[HideInInspector] public int count;
	private int maxcount;
	public PopupBox popup;

	// Check time Out
	public float maxLoadingTime = 30.0f;
	/// <summary>
	/// -1 marks the timer as stopped; Update checks for this exact value.
	/// </summary>
	private float startTime = -1.0f;

	void Start () 
	{
		switch (ID) {
			case 1: rotate.DORotate (new Vector3 (0, 0, 360f), 0.8f, RotateMode.FastBeyond360).SetLoops (-1);
				break;
			case 2: rotate.DORotate (new Vector3 (0, 0, 360f), 0.8f, RotateMode.FastBeyond360).SetLoops (-1);
				break;
			default:
				break;
		}
	}


	void OnEnable()
	{
		print ("script was enabled");
		startTime = Time.time;
	}

	void OnDisable()
	{
		print ("script was removed");
		startTime = -1.0f;
	}

	void Update()
	{
		if (gameObject.activeSelf && startTime != -1) {
			if (ID == 2) {
				// maxcount only grows until the count returns to zero, so after three AddCount
				// calls and one MinusCount the text reads "Loading: 1/3".
				txt.text = "Loading: " + (maxcount - count).ToString () + "/" + maxcount.ToString ();
			}
			if (Time.time - startTime > maxLoadingTime)
				OverTime ();
		}
}

	void _disable()	
	{
		gameObject.SetActive(false);
	}

	void OverTime()
	{
		// The timer is stopped first so the popup is raised only once per timeout.
		startTime = -1;
		popup.CreatePopup ("Response time too long!!!", "Warning", 0, "OK", "Cancel");
		popup.SetOnExitCallback (_disable);
	}

	public void AddCount()
	{
		count++;
		maxcount++;
		startTime = Time.time;
		if (!gameObject.activeSelf) {
			gameObject.SetActive (true);
		}
	}

	public void MinusCount()
	{
		count--;
		if (count == 0) {
			maxcount = 0;
			gameObject.SetActive (false);
		} else {
			startTime = Time.time;
		}
	}

	public int GetCount()
	{
		return count;
	}
}
