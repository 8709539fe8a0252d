/*
 * Shows and voices one phonic character. StartAni first fires the callback matching count; at
 * count 3 it fires that callback and stops there. Otherwise it resets the text to the uppercase
 * character and either plays its sound and fades it in, followed by Complete, or in Phonic 2 mode
 * fades it in and later turns it green with a punch. In Phonic 1 mode the animation starts on its
 * own, and pointer presses replay the sound and recolour the text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class PhonicText : MonoBehaviour,IPointerDownHandler {

	public Text character;
	public string _char;
	public string _audio;
	public string _charAudio;
	public string _img;
	public string _charpos;
    public bool _isAnim;
	public bool isVowel;
    public bool isphonic1;
    public AudioSource sound;
    public AudioSource audioBtn;
    public AudioClip btnSound;

    float _delay = 2f;

    public delegate void callback();
    public callback completeCallback0;
	public callback completeCallback1;
	public callback completeCallback2;
	public callback completeCallback3;

	public callback _showComplete;

	public int count;

	/// <summary>
	/// Text colours: the default before display, green after the Phonic 2 reveal or a consonant
	/// press, and red on a vowel press.
	/// </summary>
	Color32 defaultColor = new Color32(84,79,79,255);
    Color32 green = new Color32(45, 91, 44, 255);
	Color32 red = new Color32(180, 31, 36, 255);

	// Use this for initialization
	void Start () {
        if (isphonic1)
        {
            StartAni();
        }
	}
    //Phonic 2
    public void StartPhonic2()
    {
        StartAni();
    }

    public void StartAni ()
    {
        // Counts 1 to 3 need their callbacks assigned, and only callback 0 may be missing.
        switch(count)
        {
                case 0:
                    if(completeCallback0 != null)
                completeCallback0();
                    break;
                case 1:
                    completeCallback1();
                    break;
            case 2:
                completeCallback2();
                break;
            case 3:
                completeCallback3();
                return;
               
        }

        Debug.Log("====> COUNT :" + count +" <===========");

        
        character.text = _char;
		character.text = character.text.ToUpper();
		character.color = defaultColor;

		if(_isAnim)
        {
            
            LoadAudio(_audio);
            sound.Play();
            

            // Drops alpha to zero at once so the two-second fade always starts from invisible.
            character.DOFade(0, 0f);
			character.DOFade(1, _delay).OnComplete(()=>{ Complete();});
            Debug.Log("HIEN CHU LEN NAO");
        } else if(isphonic1 == false)
        {
            character.DOFade(0, 0f);
            character.DOFade(1, _delay);
            // Runs after _delay, the same two seconds as the fade, so the colour change and punch
            // follow the fade-in.
            StartCoroutine(wait2s(() => {
                character.color = green;
                character.transform.DOPunchScale(new Vector3(1.3f, 1.3f, 1.3f), 0.5f, 10, 1f);
            }));

        }
		
	}

	void Complete()
	{
		// In this second stage the character's own clip plays, and after two seconds _showComplete
		// is called.
		LoadAudio(_charAudio);
        sound.Play();
        //Delay 2 second
		
		StartCoroutine(waittime(2f, _showComplete));
    }

	IEnumerator wait2s(callback _cb)
	{
		yield return new WaitForSeconds(_delay);
		_cb();
	}
	IEnumerator waittime(float _t, callback _cb)
	{
		yield return new WaitForSeconds(_t);
		_cb();
	}
   
    // Update is called once per frame
    void Update () {
		
	}

	// Hien am thanh
	public void OnPointerDown(PointerEventData eventData)
    {
        if (isphonic1)
        {
            ClickText();
        }
    }

    public void ClickText()
    {
        PlayAudio();

        ActionText();
    }

    public void PlayAudio()
    {
        LoadAudio(_audio);
        sound.Play();
    }

    void PlaySoundButton()
    {
        audioBtn.clip = btnSound;
        audioBtn.Play();
    }

    //audio IPA

    void LoadAudio(string path)
    {
        // Assigns straight to the shared source's clip, replacing whatever was loaded before the
        // next Play.
        sound.clip = Resources.Load<AudioClip>("audio/" + path);
    }

    AudioClip LoadAudioClip(string path)
    {
        return Resources.Load<AudioClip>("audio/" + path);
    }

    //thay mau chu 

    void ActionText()
    {

        if (_isAnim)
        {
            Debug.Log("CHUYEN CHU KHAC NAO");
        }
        if(isVowel)
        {
            character.color = red;
        } else
        {
            character.color = green;
        }

    }
}
