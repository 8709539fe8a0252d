using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// The lesson of a card: its steps in stage order (LEARN IT, PRACTICE IT, SAY IT, WRITE IT,
/// REVIEW IT), then the Result panel. One panel is active at a time.
/// </summary>
public class ControlExerciseMove : MonoBehaviour {

	[Serializable]
	public class DataExercise {
		public string quest, questaudiourl, questurl, questimgaudio, anstype, correct, ans1, ans2, ans1url, ans2url;
		public string ans1questurl, ans2questurl, ans1questaudiourl, ans2questaudiourl, ansCorrectAudio, ansWrongAudio;
		public string[] ansCorrectAudioEx, ansWrongAudioEX;
	}

	[Serializable]
	public class DataBuildingSentence {
		public string question, questionText, answerSound;
		public string[] correctSound, wrongSound, words, wordsSound;
	}

	[Serializable]
	public class DataWordClick {
		public string soundFull, imgFull;
		public string[] words, sounds, images;
	}

	[Serializable]
	public class DataPhonic {
		public string soundKey;
		public string[] chars, sounds, vowels;
	}

	[Serializable]
	public class DataPhonic2 {
		public string key, soundKey;
		public string[] chars, sounds, charpos, images;
	}

	[Serializable]
	public class Score {
		public bool isFirst = true;
		public int score;
	}

	// The card whose lesson is read when the scene starts without a scanned card.
	public int cardId;

	public DataWordClick[] dtW;
	public DataExercise[] dtE;
	public DataPhonic[] dtP;
	public DataPhonic2[] dtP2;
	public DataBuildingSentence[] dtBS;
	public Score[] scoreManager;

	public DataToBuildingSentenceClick learn;
	public ExerciseToData practice;
	public DataToPhonics phonics;
	public DataToBuildingSentence review;
	public Result result;
	public LoadingCanvas loadingCanvas;

	List<string> stages = new List<string> ();
	List<MonoBehaviour> panels = new List<MonoBehaviour> ();
	List<Action> starts = new List<Action> ();
	int total;
	int current = -1;

	void Awake () {
		JsonConvert.PopulateObject (Resources.Load<TextAsset> ("data/" + (Global.CardID != -1 ? Global.CardID : cardId)).text, this);
	}

	void Start () {
		for (int i = 0; i < dtW.Length; i++) {
			int id = i + 1;
			Add ("LEARN IT", learn, () => {
				learn.id = id;
				learn.DataToSentenceClick ();
			});
		}
		for (int i = 0; i < dtE.Length; i++) {
			int id = i + 1, stt = ++total;
			Add ("PRACTICE IT", practice, () => {
				practice.id = id;
				practice.stt = stt;
				practice.total = total;
				practice._cbCorrect = Next;
				practice.DataToExercise ();
			});
		}
		if (dtP2.Length > 0) {
			int stt = ++total;
			Add ("SAY IT", phonics, () => {
				SetPhonics (3, stt);
				phonics.ClearData ();
				phonics.DataToPhonic2 ();
				phonics.ActivePhonics ();
			});
		}
		if (dtP.Length > 0) {
			int stt = ++total;
			Add ("WRITE IT", phonics, () => {
				SetPhonics (2, stt);
				// SAY IT, on the same panel, may leave the letters hidden and its gift buttons shown.
				phonics.dropSlot.gameObject.SetActive (true);
				phonics.GetComponent<SelectGifts> ().next.gameObject.SetActive (false);
				phonics.GetComponent<SelectGifts> ().back.gameObject.SetActive (false);
				phonics.ResetData ();
				// The letters are coloured once their tiles have started (grey at their start).
				StartCoroutine (NextFrame (phonics.ActivePhonics));
			});
		}
		for (int i = 0; i < dtBS.Length; i++) {
			int id = i + 1, stt = ++total;
			Add ("REVIEW IT", review, () => {
				review.id = id;
				review.stt = stt;
				review.total = total;
				review._cbCorrect = Next;
				review.ResetData ();
			});
		}
		Add (null, result, delegate {});

		scoreManager = new Score[total];
		for (int i = 0; i < total; i++) {
			scoreManager [i] = new Score ();
		}
		Show (0);
	}

	void Add (string stage, MonoBehaviour panel, Action start) {
		stages.Add (stage);
		panels.Add (panel);
		starts.Add (start);
	}

	void SetPhonics (int type, int stt) {
		phonics.typePhonics = type;
		phonics.stt = stt;
		phonics.total = total;
		phonics._cbCorrect = Next;
	}

	public void SaveScore (int stt, bool isFirst, bool correct) {
		scoreManager [stt - 1].isFirst = isFirst;
		if (correct) {
			scoreManager [stt - 1].score = isFirst ? 2 : 1;
		}
	}

	public void Next () {
		if (current < stages.Count - 1) {
			Show (current + 1);
		}
	}

	public void Preview () {
		if (current > 0) {
			Show (current - 1);
		}
	}

	/// <summary>
	/// A step of a stage other than the one shown before opens with the loading canvas, and starts
	/// when it has faded, unless Next or Back moved on meanwhile.
	/// </summary>
	void Show (int step) {
		string before = current < 0 ? null : stages [current];
		current = step;
		foreach (MonoBehaviour panel in new MonoBehaviour[] { learn, practice, phonics, review, result }) {
			panel.gameObject.SetActive (false);
		}
		if (stages [step] != null && stages [step] != before) {
			loadingCanvas.SetText (stages [step]);
			loadingCanvas.Show (() => {
				if (current == step) {
					Begin ();
				}
			});
		} else {
			Begin ();
		}
	}

	void Begin () {
		panels [current].gameObject.SetActive (true);
		starts [current] ();
	}

	IEnumerator NextFrame (Action action) {
		yield return null;
		action ();
	}
}
