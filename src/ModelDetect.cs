/*
 * Plays sounds and random animations for a clickable model. At Start it collects the names of the
 * Animation component's states. A pointer press plays the animal clip and one of those states
 * picked at random. PlaySound also plays the appear clip on the second audio source.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ModelDetect : MonoBehaviour,
	IPointerDownHandler, IPointerExitHandler
	{


	public AudioSource audio;
	public AudioSource audioAppear;
	public AudioClip sound;
	public AudioClip soundAnimal;
	public AudioClip appear;
	public int CardID;

	public List<string> states;
	public new Animation anim;

	// Use this for initialization
	void Start()
	{
		
		anim = GetComponent<Animation>();
		// Iterating an Animation yields its AnimationState entries, and each name is added to
		// states so a state can later be picked by index.
		foreach (AnimationState state in anim)
			{
				Debug.Log(state.name);
				states.Add(state.name);
			}
		Debug.Log(states.Count);
	}

	private int RandomInt(){
		// Integer Range excludes the upper bound, so with 3 states it returns 0, 1 or 2.
		return UnityEngine.Random.Range(0,states.Count);
	}
		

	//  Detect Click Prefab  //
	public void OnPointerDown(PointerEventData eventData)
	{
		PlaySoundAnimal();
	}

	public void PlaySound()
	{
		 Debug.Log("Click!!!");
		 PlaySoundAppear();
      	if (audio.isPlaying)
         {
             audio.Stop();
         }
         audio.clip = sound;
         audio.Play();  
	}

	public void PlaySoundAnimal()
	{
      	if (audio.isPlaying)
         {
             audio.Stop();
         }
         audio.clip = soundAnimal;
         audio.Play();  
		anim.Play(states[RandomInt()]);
	}

	public void PlaySoundAppear()
	{
		if (audioAppear.isPlaying)
        {
             audioAppear.Stop();
        }
        audioAppear.clip = appear;
        audioAppear.Play(); 
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		Debug.Log("Pointer Exit");
	}

	public void PlayAnimationAnimal(){
		anim.Play(states[RandomInt()]);

	}
}
