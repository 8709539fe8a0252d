/*
 * A gallery item: SetData fills its picture, label, id and clip, and pressing the item plays that
 * clip on its own AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ImageObj : MonoBehaviour, IPointerDownHandler {

	public Image image;
	public Text text;
	public AudioSource audioSource;
	public int id;
	public AudioClip clip;

	public void SetData (Sprite sprite, string name, int id, AudioClip clip) {
		image.sprite = sprite;
		text.text = name;
		this.id = id;
		this.clip = clip;
	}

	public void OnPointerDown (PointerEventData eventData) {
		audioSource.clip = clip;
		audioSource.Play ();
	}
}
