/*
 * Animates an Image through a sprite list, looping forever or for a counted number of passes, then
 * runs a callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
public class PlaySpriteAuto : MonoBehaviour
{
	public bool isAutoPlay;
	public float _totalAnimTimeInSeconds;
	private float _passedTime;
	private int _currentNumber;

	public List<Sprite> _sprites;

	/// <summary>
	/// -1 loops forever, a positive value counts the remaining passes, and 0 stops playback.
	/// </summary>
	public int timeLoop = -1;
	public bool deactiveOnFinish = true;

	protected callback _cb;
	public delegate void callback();

	void Update()
	{

		if (timeLoop != -1) {
			if (timeLoop > 0) {
				PlayAni ();
			} else {
				if (deactiveOnFinish) {
					gameObject.SetActive (false);
				}
			}
		} else {
			PlayAni ();
		}
	}

	private void PlayAni() {
		if (_sprites.Count > 0)
		{

			// For a 1 s total over 10 sprites, each frame lasts 0.1 s; leftover time carries over
			// by subtraction.
			float frameTimeInSeconds = _totalAnimTimeInSeconds / _sprites.Count;
			if (_passedTime >= frameTimeInSeconds)
			{
				_currentNumber++;
				if (_currentNumber >= _sprites.Count)
				{
					_currentNumber = 0;

					if (timeLoop > 0 ) {
						timeLoop--;
					}

				}
				GetComponent<Image> ().sprite = _sprites [_currentNumber];

				if (timeLoop == 0) {
					
					if (_cb != null) {
						_cb ();

					}
				}
				_passedTime -= frameTimeInSeconds;
			}
			_passedTime += Time.deltaTime;
		}
	}

	public void PlayAnimationFull(callback cb)
	{
		gameObject.SetActive (true);

		// Plays one pass from the current frame; the callback fires when the list wraps back to
		// sprite 0.
		this.timeLoop = 1;

		_cb = cb;
	}
}
