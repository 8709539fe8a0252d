/*
 * Spawns a smoke sprite animation from one of two prefabs under a parent transform, plays it once
 * through PlaySpriteAuto, and destroys the instance when it finishes.
 */
using UnityEngine;
using DG.Tweening;
public class AnimationWithSmoke : MonoBehaviour {

	public GameObject prefabSmoke1;
	public GameObject prefabSmoke2;

	private PlaySpriteAuto smoke;

	private Transform _tranform;

	public delegate void callback();

	public callback _cb;
	private bool firstRun;
	
	// Use this for initialization
	void Start () {

		// Start resets the parent to this object, so a SetPTranform call made before Start runs is
		// overwritten.
		_tranform = transform;

	}
	
	// Update is called once per frame
	void Update () {
	}

	public void PlayAnimation1() {

		GameObject sm = (GameObject)Instantiate (prefabSmoke1);

		sm.transform.SetParent (_tranform, false);

		smoke = sm.GetComponent<PlaySpriteAuto> ();
		smoke.PlayAnimationFull (() => {
			Destroy(sm);
		});
	}

	public void PlayAnimation2() {

		GameObject sm = (GameObject)Instantiate (prefabSmoke2);

		sm.transform.SetParent (_tranform, false);

		smoke = sm.GetComponent<PlaySpriteAuto> ();
		smoke.PlayAnimationFull (() => {
			Destroy(sm);
		});
	}

	public void SetPTranform(Transform t) {
		_tranform = t;
	}


}
