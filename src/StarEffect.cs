/*
 * Plays the assigned particle system whenever Play is called.
 */
using UnityEngine;

public class StarEffect : MonoBehaviour {

	public ParticleSystem effect;

	public void Play () {
		effect.Play ();
	}
}
