/*
 * Sets up a word tile showing _char. When a _subImage name is given, it colours the text and swaps
 * the character for a sub-object with its own text and an image loaded from Resources. Clicks play
 * a Resources audio clip only in that mode. _cb fires once the character's RectTransform first has
 * a non-zero width.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WordClick : MonoBehaviour {
	
	public Text character;
	public Text subText;

	public Image subImage;
	public GameObject subObject;

	public string _char;
	public string _audio;
    public string _subText;
    public string _subImage;
	public AudioSource sound;
	public AudioSource audioBtn;
	public AudioClip btnSound ;
    public delegate void  callback();
    public callback _cb;

	// Use this for initialization
	void Start () {
        
		character.text = _char;

            if (_subImage != string.Empty)
            {
                ActionText();
            }



            if (_subImage != string.Empty){
			// The swap to subObject happens only if the character is active in the hierarchy, but
			// subText and the image are set either way.
			if(character.gameObject.activeInHierarchy){
				subObject.SetActive (true);
                character.gameObject.SetActive(false);
            }

            subText.text = _subText;
			LoadImage(subImage,_subImage);
		}


    }

    bool firstRun = false;
	// Update is called once per frame
	void Update () {
        
            if (!firstRun){
                // Same one-time callback as ShuffleText: the check repeats each frame until the
                // width is non-zero.
                if (character.gameObject.GetComponent<RectTransform>().rect.width != 0){
                    print("=>>>>>>>><<<<<<<<<=");
                    if (_cb != null){
                        _cb.Invoke();
                    }
                    firstRun = true;
                }
            }
	}

	public void ClickText(){
		// Audio plays only when a sub-image name is set; otherwise the click does nothing.
		if(_subImage != string.Empty){
		LoadAudio(_audio);
		}
	}

	void PlaySoundButton(){
		audioBtn.clip = btnSound;
		audioBtn.Play();
	}

	void LoadAudio(string path){
		// Loads Resources/audio/<path> on every call, and playback restarts from the start of the
		// clip.
		sound.clip = Resources.Load<AudioClip>("audio/"+path);
		sound.Play();
	}

	void LoadImage(Image img,string path){
		// Images load from the same "audio/" folder as sounds. The sprite covers the whole texture
		// with a centred pivot, and a missing texture leaves texture null.
		Texture2D texture = Resources.Load<Texture2D>("audio/"+path);
		Sprite sprite =  Sprite.Create(texture,new Rect(0f,0f,texture.width,texture.height), new Vector2(0.5f,0.5f));
		img.overrideSprite = sprite;
	}

	void ActionText(){

		// rnd is fixed at 2, so only the green case runs.
		int rnd = 2;
		switch(rnd){
			case 1 :
				character.color = Color.red;
			break;
			case 2 :
				character.color = Color.green;
			break;
			case 3 :
				character.color = Color.blue;
			break;
			case 4 :
				character.color = Color.blue;
			break;
			case 5 :
				character.color = Color.yellow;
			break;
			case 6 :
				character.color = Color.magenta;
			break;
			case 7 :
				character.color = Color.grey;
			break;
			case 8 :
				character.color = Color.gray;
			break;
			case 9 :
				character.color = Color.cyan;
			break;
		}
	}

	void ActionTextSub(){
		// Integer Range(1,10) returns 1 to 9, so every case can be picked, and 3 and 4 both give
		// blue.
		int rnd = UnityEngine.Random.Range(1,10);
		switch(rnd){
			case 1 :
				subText.color = Color.red;
			break;
			case 2 :
				subText.color = Color.green;
			break;
			case 3 :
				subText.color = Color.blue;
			break;
			case 4 :
				subText.color = Color.blue;
			break;
			case 5 :
				subText.color = Color.yellow;
			break;
			case 6 :
				subText.color = Color.magenta;
			break;
			case 7 :
				subText.color = Color.grey;
			break;
			case 8 :
				subText.color = Color.gray;
			break;
			case 9 :
				subText.color = Color.cyan;
			break;
		}



	}
}
