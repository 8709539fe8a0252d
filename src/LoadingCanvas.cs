/*
 * Shows a full-screen panel whose image and voice clip are picked by a stage label, fading the
 * image in with DOTween. In the callback form it then waits, fades the image out, runs the
 * caller's action and hides the panel. SetText should come before Show so the right sprite and
 * clip are in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class LoadingCanvas : MonoBehaviour {

	public GameObject panel;
	public Text text;
	public delegate void callback();
	public callback _Exit;

	public Image show;
	public Sprite learnIt;
	public Sprite practiceIt;
	public Sprite sayIt;
	public Sprite writeIt;
	public Sprite reviewIt;
	public AudioSource sound;
	public AudioClip letslearnit;
	public AudioClip nowletspracticeit;
	public AudioClip nowletsreviewit;
	public AudioClip nowletssayit;
	public AudioClip nowletswriteit;


	void Start () {
	}


	void Update () {
	}

	public void SetText(string _txt)
	{
		_txt = _txt.ToUpper ();
		// The label is compared upper-cased, so "Learn it" matches; an unknown label keeps the
		// previous sprite and clip.
		switch (_txt) {
		case "LEARN IT":
			show.sprite = learnIt;
			sound.clip = letslearnit;
			break;
		case "PRACTICE IT":
			show.sprite = practiceIt;
			sound.clip = nowletspracticeit;
			break;
		case "SAY IT":
			show.sprite = sayIt;
			sound.clip = nowletssayit;
			break;
		case "WRITE IT":
			show.sprite = writeIt;
			sound.clip = nowletswriteit;
			break;
		case "REVIEW IT":
			show.sprite = reviewIt;
			sound.clip = nowletsreviewit;
			break;
		}
		StartCoroutine (nativeSize ());
	}


	IEnumerator nativeSize()
	{
		yield return new WaitForEndOfFrame ();
		show.SetNativeSize ();
	}

	public void Show(callback _cb)
	{
		panel.SetActive (true);
		// A zero-length fade sets alpha to 0 at once before the 1 s fade in; the sound starts
		// right away, not after the fade.
		show.DOFade (0f, 0f).OnComplete (() => 
			{
				show.DOFade (1f, 1f).OnComplete (() => 
					{
						StartCoroutine(wait2second(_cb));
					});
		});
			sound.Play ();
	}

	public void Show()
	{
		show.DOFade (0f, 0f).OnComplete (() => 
			{
				show.DOFade (1f, 1f);

			});
		panel.SetActive (true);
		sound.Play ();
	}

	IEnumerator wait2second(callback _cb)
	{
		// Holds for 2.5 s, then fades out over 1 s, so Show with a callback takes about 4.5 s in
		// all; the callback runs before the panel hides.
		yield return new WaitForSeconds (2.5f);
		show.DOFade (0f, 1f).OnComplete (() => 
			{
				// then callback fuct
				_cb();
				panel.SetActive(false);
			});
	}

	public void Hide(callback _cb)
	{
		StartCoroutine (wait2second (_cb));
	}
}
