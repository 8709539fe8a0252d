/*
 * Fills one page of eight image slots from a data list, loading each item's picture and sound from
 * Resources and hiding slots beyond the end of the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelObj : MonoBehaviour {

	public List<ImageObj> imgList;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetData(int stt, List<Data> data)
	{
		// Page stt starts at item stt*8: page 2 covers items 16 to 23, and with 20 items slots 4
		// to 7 are hidden.
		int num = stt * 8;
		Debug.LogWarning (num + " - -" + data.Count);
		for (int i = 0; i < 8; i++) {
			if (num < data.Count) {
				var d = data [num];
				if (imgList [i].gameObject.activeSelf == false) {
					imgList [i].gameObject.SetActive (true);
				}
				imgList [i].SetData (LoadSprite (d.imageUrl), d.name, d.id, LoadAudio (d.audioPath));
			} else {
				imgList [i].gameObject.SetActive (false);
			} 
			num++;
		}
	}

	public Sprite LoadSprite(string path)
	{
		Debug.LogWarning (path);
		// Textures are loaded from the same audio folder as the clips, and the sprite covers the
		// whole texture with its pivot at the center.
		Texture2D tex = Resources.Load<Texture2D>("audio/"+ path);
		Debug.LogWarning (tex);
		return Sprite.Create(tex,new Rect(0,0,tex.width,tex.height), new Vector2(0.5f, 0.5f));
	}

	public AudioClip LoadAudio(string path)
	{
		return Resources.Load<AudioClip> ("audio/" + path);
	}
}
