/*
 * Fills one quiz question screen from an entry of the ControlExerciseMove data and reacts to
 * answer clicks. DataToExercise finds the entry whose 1-based position equals id, loads its clips
 * and images from Resources through LoadAudio and LoadImage, sets the widgets by answer type and
 * plays the question audio. An answer handler compares its answer number with right and calls
 * Correct or Wrong. Those trigger an animation, record the score through ControlEx and start a
 * coroutine that plays two clips in turn. Only a correct answer ends by calling _cbCorrect, which
 * must be assigned by then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Timers;
using System;

public class ExerciseToData : MonoBehaviour {

	ControlExerciseMove ControlEx;

    /// <summary>
    /// This is the 1-based question number shown as stt/total, and stt-1 indexes
    /// ControlEx.scoreManager, so stt 3 reads scoreManager[2].
    /// </summary>
    public int stt;

	public int total;

    public Text displayNumberQuestion;

    public Text quest;
    public Image questImage;

    public Text ans1;
    public Image ans1url;

    public Text ans2;
    public Image ans2url;

    public Text ans3;
    public Image ans3url;


	public AudioSource audioEx;
	public AudioSource audioEffect;
	public AudioClip _correct;
	public AudioClip _wrong;

    public delegate void callback();
	public callback _cbCorrect;

	/// <summary>
	/// Each array holds two alternatives, and Random.Range(0, 2) picks index 0 or 1 for each
	/// answer.
	/// </summary>
	AudioClip[] audioCorrectEx = new AudioClip[2];
	AudioClip[] audioWrongEx = new AudioClip[2];
    public string typeExercise;

    /// <summary>
    /// This is the answer number, as a string, that counts as correct; it is compared with the "1",
    /// "2" or "3" set by the handlers.
    /// </summary>
    public string right = "2";

    AudioClip questAudio;

    AudioClip questImageAudio;

    AudioClip ans1audiourl;
    AudioClip ans1questurl;

    AudioClip ans2audiourl;
    AudioClip ans2questurl;

    AudioClip audioCorrect;

    AudioClip audioWrong;

	AudioClip ans1questaudiourl;
	AudioClip ans2questaudiourl;


    public int id;

    public bool isFirstTime;
    /// <summary>
    /// Latches true on a correct answer so further answer clicks are ignored; OnEnable clears it,
    /// while Wrong leaves it false to allow retries.
    /// </summary>
    public bool isCorrectClick;

    string idAns;
    int randomNumber;

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {

    }

    private void OnEnable()
    {
		Debug.Log("ACTOVE");
		isCorrectClick = false;
    }

    public void DataToExercise()
    {
        
		// The reference is looked up by tag on each call, and Correct and Wrong rely on it, so
		// DataToExercise must run before any answer is clicked.
		ControlEx = GameObject.FindGameObjectWithTag("ControlExercise").GetComponent<ControlExerciseMove>();
        
        displayNumberQuestion.text = stt + "/" + total;

		isFirstTime = ControlEx.scoreManager[stt-1].isFirst;

        for (int i = 0; i < ControlEx.dtE.Length;i++)
        {
			ControlExerciseMove.DataExercise data = ControlEx.dtE[i];

            // id is 1-based, so id 3 matches dtE[2]; every entry is scanned but only the match is
            // loaded.
            if ((i+1) == id)
            {
				
				//Cau Hoi
				quest.text = data.quest;
				LoadAudio("questAudio", data.questaudiourl);
				
				//Ket qua
				LoadAudio("correctSound", data.ansCorrectAudio);
				LoadAudio("wrongSound", data.ansWrongAudio);
				
				//Khich le
				LoadAudio("ExCorrectSound1", data.ansCorrectAudioEx[0]);
				LoadAudio("ExCorrectSound2", data.ansCorrectAudioEx[1]);
				
				LoadAudio("ExWrongSound1", data.ansWrongAudioEX[0]);
				LoadAudio("ExWrongSound2", data.ansWrongAudioEX[1]);

                right = data.correct;
                typeExercise = data.anstype;

                switch (data.anstype)
                {
                    case "quest_text":
                        //Hinh
                        questImage.gameObject.SetActive(true);
                        // The image is replaced only when a path is given, so an empty path keeps
                        // whatever sprite the Image already shows.
                        if (data.questurl != string.Empty)
                        {
                            LoadImage(questImage, data.questurl);
                        }

                        // Falls back to the question's main clip when no separate image clip is
                        // set.
                        if(data.questimgaudio != string.Empty)
                        {
                            LoadAudio("questimgaudio", data.questimgaudio);

                        } else
                        {
                            LoadAudio("questimgaudio", data.questaudiourl);
                        }



                        //Dap an
                        ans1url.overrideSprite = null;
                        ans2url.overrideSprite = null;
                        ans1.text = data.ans1;
                        ans2.text = data.ans2;
                        break;
                    case "quest_image":
                        // Image questions hide the question picture and show answer pictures, each
                        // with its own spoken clip.
                        questImage.gameObject.SetActive(false);
                        //Dap an
                        LoadImage(ans1url, data.ans1url);
                        LoadImage(ans2url, data.ans2url);

                        ans1.text = data.ans1;
                        ans2.text = data.ans2;

                        LoadAudio("ans1questaudiourl", data.ans1questaudiourl);
                        LoadAudio("ans2questaudiourl", data.ans2questaudiourl);

                        break;
                    case "3":
                        LoadAudio("ans1questurl", data.ans1questurl);
                        LoadAudio("ans2questurl", data.ans2questurl);

                        break;
                }

                AudioQuest();
            }
        }
    }

    public void LoadAudio(string nameAudio, string path)
    {
        // Resources.Load returns null when no clip exists at "audio/" + path, and that null is
        // stored like any other result.
        AudioClip resource = Resources.Load<AudioClip>("audio/" + path);

        // Routes the clip to a field by key, and a key with no case discards the clip.
        switch (nameAudio)
        {
		case "questAudio":
			questAudio = resource;
			break;
		case "ans1audiourl":
			ans1audiourl = resource;
			break;
		case "ans2audiourl":
			ans2audiourl = resource;
			break;
		case "ans1questurl":
			ans1questurl = resource;
			break;
		case "ans2questurl":
			ans2questurl = resource;
			break;


		case "correctSound":
			audioCorrect = resource;
			break;
		case "wrongSound":
			audioWrong = resource;
			break;

		case "ExCorrectSound1":
			audioCorrectEx[0] = resource;
			break;
		case "ExCorrectSound2":
			audioCorrectEx[1] = resource;
			break;

		case "ExWrongSound1":
			audioWrongEx[0] = resource;
			break;
		case "ExWrongSound2":
			audioWrongEx[1] = resource;
			break;

		case "ans1questaudiourl":
			ans1questaudiourl = resource;
			break;

		case "ans2questaudiourl":
			ans2questaudiourl = resource;
			break;
            case "questimgaudio":
            questImageAudio = resource;
            break;
        }
    }

	//image cau hoi
    public void LoadImage(Image img, string path)
    {
        Texture2D resource = Resources.Load<Texture2D>("audio/" + path);
		Debug.LogWarning(resource);
        // Wraps the whole texture in a sprite pivoted at its centre; overrideSprite replaces the
        // displayed sprite without touching the Image's own sprite.
        Sprite mySprite = Sprite.Create(resource, new Rect(0, 0, resource.width, resource.height), new Vector2(0.5f, 0.5f));
        img.overrideSprite = mySprite;  
		

    }

    //**DATA LOAD

    //Audio Cau Hoi
    public void AudioQuest()
    {
        audioEx.clip = questAudio;
        audioEx.Play();

    }

    public void AudioQuestImage()
    {
        audioEx.clip = questImageAudio;
        audioEx.Play();
    }

    public void Ans1QuestUrl()
    {
        audioEx.clip = ans1questurl;
        audioEx.Play();
    }

    public void Ans2QuestUrl()
    {
		audioEx.clip = ans2questurl;
        audioEx.Play();

    }

    public void Ans3QuestUrl()
    {
    }

    public void Ans1QuestAudioUrl()
    {
        audioEx.clip = ans1questaudiourl;
        audioEx.Play();
    }

    public void Ans2QuestAudioUrl()
    {
        audioEx.clip = ans2questaudiourl;
        audioEx.Play();
    }


	//show dap an

	public void Ans1AudioUrl()
	{
		if(!isCorrectClick){
			idAns = "1";
			if(typeExercise == "quest_text"){
				// Tells the animation component which answer widget to play at: the text for text
				// questions, the picture for image questions.
				GetComponent<AnimationWithSmoke>().SetPTranform(ans1.transform);
			}
            if(typeExercise == "quest_image")
            {
                GetComponent<AnimationWithSmoke>().SetPTranform(ans1url.transform);
            }
			if(idAns == right)
			{
				Correct();
			}else{
				Wrong();
			}
            Debug.LogWarning("A1------------");
        }
		
	}
	public void Ans2AudioUrl()
	{
		if(!isCorrectClick){
			idAns = "2";
			if(typeExercise == "quest_text"){
				GetComponent<AnimationWithSmoke>().SetPTranform(ans2.transform);
			}
            if (typeExercise == "quest_image")
            {
                GetComponent<AnimationWithSmoke>().SetPTranform(ans2url.transform);
            }
            if (idAns == right)
			{
				Correct();
			}else{
				Wrong();
			}
		}
	}
	public void Ans3AudioUrl()
	{
		if(!isCorrectClick){
		idAns = "3";
		
		if(idAns == right)
		{
			Correct();
		}else{
			Wrong();
		}
		Debug.LogWarning("A3------------");
		}
	}

	//Show ket qua ding ding da "Hay quas" 
	public void Correct()
	{
		isCorrectClick = true;
        //Anim
        GetComponent<AnimationWithSmoke>().PlayAnimation1();
       
        // Passes the question's stored isFirst flag through, whereas Wrong always passes false for
        // it.
        ControlEx.SaveScore(stt,ControlEx.scoreManager[stt-1].isFirst,true);
		randomNumber = UnityEngine.Random.Range(0, 2);
		PlayEffectSound(_correct);
		print(randomNumber);

		// Plays the encouragement clip first, then the correct-answer clip, and then calls
		// _cbCorrect.
		StartCoroutine(PlayAnswerSound(audioCorrectEx[randomNumber],audioCorrect));
		
	}
	public void Wrong()
	{
        //Anim
        GetComponent<AnimationWithSmoke>().PlayAnimation2();
		ControlEx.SaveScore(stt,false,false);
		randomNumber = UnityEngine.Random.Range(0, 2);
		PlayEffectSound(_wrong);
		// The order is reversed from Correct: the wrong-answer clip plays first, then a random
		// encouragement clip, and no callback follows.
		StartCoroutine(PlayWrongSound(audioWrong, audioWrongEx[randomNumber]));

	}

	IEnumerator PlayAnswerSound(AudioClip _audio1, AudioClip _audio2)
	{
		// Stopping first cuts off the question audio or any earlier feedback clip.
		audioEx.Stop();
		audioEx.clip = _audio1;
		audioEx.Play();
		print(_audio1);
		// A null clip has no length, so the wait is skipped and the next clip starts at once.
		if(audioEx.clip != null){
			yield return new WaitForSeconds(audioEx.clip.length);
		}
		
		audioEx.Stop();
		audioEx.clip = _audio2;
		audioEx.Play();

		if(audioEx.clip != null){
			yield return new WaitForSeconds(audioEx.clip.length);
		}

		Debug.Log("Chuyen Exercise vao day!!!!!!!");
		_cbCorrect();

	}
	
	IEnumerator PlayWrongSound(AudioClip _audio1,AudioClip _audio2)
	{
		audioEx.Stop();
		audioEx.clip = _audio1;
		audioEx.Play();
		print(_audio1);
		if(audioEx.clip != null){
			yield return new WaitForSeconds(audioEx.clip.length);
		}
		// If AudioQuest or another clip method changed the clip during the wait, the second clip
		// is skipped rather than interrupting it.
		if(audioEx.clip == _audio1){
			audioEx.clip = _audio2;
			audioEx.Play();
			if(audioEx.clip != null){
				yield return new WaitForSeconds(audioEx.clip.length);
			}
		}
		
	}

	//Effect
	void PlayEffectSound(AudioClip _audio)
	{
		// Uses a separate source, so the effect overlaps the voice clips on audioEx.
		audioEffect.clip = _audio;
		audioEffect.Play();
	}




	public void StopAudio()
	{
		audioEx.Stop();
	}

	

}
