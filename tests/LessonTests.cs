/*
 * Drives the lesson scene with scripted command lists and checks two things: the text each
 * Game.Play call returns (its "[sound]" and "[particles]" lines) and the state of objects found by
 * path. Step loads the Exercise scene, clicks Next up to a stage and runs any extra commands.
 * Later Play calls in the same test continue from that point. Get, Active and Score read
 * components, visibility and stored scores. WithLesson runs a test against a temporary copy of the
 * resources whose lesson JSON has been edited, and clears the environment variable afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shipped card's lesson, started directly: step 0 LEARN IT, 1-2 PRACTICE IT, 3 SAY IT,
// 4 WRITE IT, 5 REVIEW IT, 6 Result; scored steps 1 to 5.
public class LessonTests
{
	static string Step(int step, params string[] then)
	{
		// Reset before every scene load, as the Result test also does, so no value left by an
		// earlier test changes which lesson loads.
		Global.CardID = -1;
		// The first 5-second wait lets the opening loading canvas finish before any click. For
		// example, Step(3) runs scene, wait 5, click Next three times, wait 5, then the extra
		// commands.
		var c = new List<string> { "scene Exercise", "wait 5" };
		c.AddRange(Enumerable.Repeat("click Next", step));
		// A second wait is needed only when Next was clicked, to get past the next stage's loading
		// canvas; step 0 has already waited.
		if (step > 0) c.Add("wait 5");
		// Everything runs in a single Play call, so the returned text covers the whole run from
		// scene load on, including the stage's opening sounds.
		return Game.Play(c.Concat(then).ToArray());
	}

	static T Get<T>(string name) { return Shell.Find(name).GetComponent<T>(); }
	static bool Active(string name) { return Shell.Find(name).activeInHierarchy; }
	/// <summary>
	/// stt is the 1-based scored step (1 to 5) and is stored at stt - 1, so Score(1) is PRACTICE
	/// IT's first question and Score(5) is REVIEW IT.
	/// </summary>
	static ControlExerciseMove.Score Score(int stt) { return Get<ControlExerciseMove>("ControlExercise").scoreManager[stt - 1]; }

	/// <summary>The path of the word to drag in REVIEW IT, found by its text (they are shuffled).</summary>
	static string Word(string text)
	{
		var words = Shell.Find("DragSlot").GetComponentsInChildren<ShuffleText>();
		// FindIndex is 0-based and path suffixes start at #1, so a word at index 2 becomes
		// "DragSlot/Word(Clone)#3".
		return "DragSlot/Word(Clone)#" + (Array.FindIndex(words, w => w._char == text) + 1);
	}

	/// <summary>Drags the REVIEW IT words, in this order, into the drop slots from the first.</summary>
	static void PlaceWords(params string[] texts)
	{
		// Word is looked up again before each drag, so the index matches whatever words DragSlot
		// holds at that moment.
		for (int i = 0; i < texts.Length; i++)
			Game.Play("drag " + Word(texts[i]) + " DropSlot/Slot(Clone)#" + (i + 1));
	}

	[Fact]
	public void StagesOpenWithTheLoadingCanvasAndNextAndBackMoveBetweenSteps()
	{
		string learn = Step(0);
		Assert.Contains("[sound] LoadingCanvas: letslearnit", learn);
		Assert.Equal("learnit", Get<Image>("LoadingCanvas/Panel/Picture").sprite.name);
		Assert.True(Active("Learn"));
		// After the 5-second wait the loading panel has already hidden while Learn stays active.
		Assert.False(Active("LoadingCanvas/Panel"));
		Assert.Contains("[sound] LoadingCanvas: nowletspracticeit", Game.Play("click Next", "wait 1"));
		// One second after Next, the practice loading sound has played but Practice is not yet
		// shown; four more seconds bring up question 1/5.
		Assert.False(Active("Practice"));
		Game.Play("wait 4");
		Assert.Equal("1/5", Get<Text>("Practice/Number").text);
		Game.Play("click Next");
		Assert.Equal("2/5", Get<Text>("Practice/Number").text);
		// Two Backs go from question 2 to question 1 and then out to LEARN IT.
		Game.Play("click Back", "click Back", "wait 5");
		Assert.True(Active("Learn"));
		Assert.False(Active("Practice"));
	}

	[Fact]
	public void LearnItPlaysTheSentenceLaysOutItsWordsAndShowsTheAnimal()
	{
		string output = Step(0);
		Assert.Contains("[sound] Learn: this_is_a_dog", output);
		Assert.Equal("dog", Get<Image>("Learn/Picture").overrideSprite.name);
		var words = Shell.Find("Learn/Words").GetComponentsInChildren<WordClick>(true);
		// Each laid-out word keeps a leading space, and every word is placed under a Line(Clone)
		// parent.
		Assert.Equal(new[] { " This", " is", " a", " dog" }, words.Select(w => w._char));
		Assert.All(words, w => Assert.Equal("Line(Clone)", w.transform.parent.name));
		Assert.Contains("[sound] WordToClick(Clone): dog", Game.Play("click Learn/Words/WordToClick(Clone)#4"));
		// Only some words play a sound: the fourth ("dog") does, the first does not.
		Assert.DoesNotContain("[sound]", Game.Play("click Learn/Words/WordToClick(Clone)#1"));
		Assert.Contains("[sound] Dog(Clone): animal", Game.Play("click AnimalSound"));
		Game.Play("click HideAnimal");
		Assert.False(Active("DOG/Dog(Clone)"));
		// The animal is active again only after a short wait following ShowAnimal.
		Game.Play("click ShowAnimal", "wait 0.1");
		Assert.True(Active("DOG/Dog(Clone)"));
	}

	[Fact]
	public void PracticeItRightAtFirstTryScoresGoldThenPraiseAnswerAndNextQuestion()
	{
		string question = Step(1);
		Assert.Contains("[sound] Practice: what_is_this", question);
		Assert.Equal("What is this?", Get<Text>("Practice/Question").text);
		Assert.Equal("dog", Get<Image>("QuestImage").overrideSprite.name);
		string right = Game.Play("click Answer1", "wait 0.1");
		Assert.True(Active("Answer1/Text/Smoke1(Clone)"));
		// A right answer on the first try scores 2 (gold); the wrong-then-right test shows a later
		// right answer scores 1.
		Assert.Equal(2, Score(1).score);
		// The pattern requires "correct" before the praise sound, with any number of lines between
		// them.
		Assert.Matches(@"\[sound\] Practice: correct\n(.*\n)*\[sound\] Practice: (goodjob|welldone)", right);
		// Within the next 3 seconds the answer sentence plays exactly once, then question 2
		// appears with a cat on Answer1 and no question picture.
		Assert.Single(Game.Play("wait 3").Split("\n"), l => l == "[sound] Practice: it_is_a_dog");
		Assert.Equal("2/5", Get<Text>("Practice/Number").text);
		Assert.Equal("cat", Get<Image>("Answer1").overrideSprite.name);
		Assert.False(Active("QuestImage"));
	}

	[Fact]
	public void SayItOpensAPartOfTheWordForEachGiftRoundThenMovesOn()
	{
		Step(3, "wait 1");
		Assert.True(new[] { "Gift1", "Gift2", "Gift3" }.All(g => Get<Button>(g).interactable && Active(g)));
		// GiftNext hides Gift2, and GiftBack followed by 1.1 seconds restores it.
		Game.Play("click GiftNext");
		Assert.False(Active("Gift2"));
		Game.Play("click GiftBack", "wait 1.1");
		Assert.True(Active("Gift2"));
		string second = Game.Play("click GiftNext", "wait 1.1", "click Gift1", "wait 1");
		// After Gift1 is opened in the second round, Gift3 sits at y = 3000.
		Assert.Equal(3000f, Shell.Find("Gift3").transform.localPosition.y);
		// The 11-second wait covers the stars, the phonic sound and its picture; in this round
		// only Gift2 is left visible.
		second += Game.Play("wait 11");
		Assert.Contains("[particles] Stars", second);
		Assert.Contains("[sound] Phonic(Clone): o", second);
		Assert.Equal("o", Get<Image>("Phonics/Picture").sprite.name);
		Assert.True(Active("Gift2") && !Active("Gift1") && !Active("Gift3"));
		// Opening Gift2 in the last round plays "g" and then the WRITE IT loading sound.
		string last = Game.Play("click Gift2", "wait 11");
		Assert.Contains("[sound] Phonic(Clone): g", last);
		Assert.Contains("[sound] LoadingCanvas: nowletswriteit", last);
	}

	[Fact]
	public void WriteItScattersColouredLettersAndChecksTheSpelledWord()
	{
		string output = Step(3, "wait 1", "click Next", "wait 5.5");
		Assert.Contains("[sound] Phonics: dragtobox", output);
		var tiles = Shell.Find("Phonics/Letters").GetComponentsInChildren<PhonicText>();
		Assert.Equal("DOG", string.Concat(tiles.Select(t => t.character.text)));
		// Expected colours: D and G are green and O is red, compared as strings.
		Color red = new Color32(180, 31, 36, 255), green = new Color32(45, 91, 44, 255);
		Assert.Equal(new[] { green, red, green }.Select(c => c.ToString()), tiles.Select(t => t.character.color.ToString()));
		// A non-zero parent position shows the tiles were scattered rather than left at the
		// origin.
		Assert.NotEqual(Vector3.zero, tiles[0].transform.parent.localPosition);
		Assert.Equal(3, Shell.Find("Phonics/Slots").transform.childCount);
		Assert.False(Active("GiftNext"));
		// These three drags fill every slot in a wrong order, and filling the last slot triggers
		// the check.
		string wrong = Game.Play("drag Letters/Phonic(Clone) Slots/Slot(Clone)#1", "drag Letters/Phonic(Clone)#2 Slots/Slot(Clone)#2",
			"drag Letters/Phonic(Clone) Slots/Slot(Clone)#3", "wait 0.1");
		Assert.Matches(@"\[sound\] Phonics: (tryagain|wa_youcandoit)", wrong);
		Assert.True(Active("Phonics/Smoke2(Clone)"));
		// Moving the tile from slot 3 to slot 2 spells the word. The score is 1 because the first
		// attempt was wrong.
		string right = Game.Play("drag Slots/Slot(Clone)#3/Phonic(Clone) Slots/Slot(Clone)#2", "wait 0.1");
		Assert.Matches(@"\[sound\] Phonics: (goodjob|welldone)", right);
		Assert.Equal(1, Score(4).score);
		Assert.Contains("[sound] LoadingCanvas: nowletsreviewit", Game.Play("wait 2"));
	}

	[Fact]
	public void ReviewItRightSentenceScoresAndMovesOnToTheResult()
	{
		Step(5);
		Assert.Equal("Put the words in order.", Get<Text>("Review/Question").text);
		Assert.Equal(4, Shell.Find("Review/DropSlot").transform.childCount);
		// Clicking a word plays its sound without placing it.
		Assert.Contains("[sound] Word(Clone): dog", Game.Play("click " + Word("dog")));
		PlaceWords("This", "is", "a", "dog");
		Assert.Equal(2, Score(5).score);
		Assert.True(Active("Review/Smoke1(Clone)"));
		Assert.Contains("[sound] Review: this_is_a_dog", Game.Play("wait 4"));
		Assert.True(Active("Result"));
	}

	[Fact]
	public void ResultCountsGoldAndSilverThenContinueRestartsAndExitGoesToMain()
	{
		Global.CardID = -1;
		// The SaveScore calls store scores for steps 1, 2 and 4 before six Next clicks reach the
		// Result. The result is 2 gold and 1 silver, and 7 seconds let the medals appear.
		var toResult = new[] { "scene Exercise", "wait 5", "call ControlExercise ControlExerciseMove.SaveScore 1 true true",
			"call ControlExercise ControlExerciseMove.SaveScore 2 false true", "call ControlExercise ControlExerciseMove.SaveScore 4 true true" }
			.Concat(Enumerable.Repeat("click Next", 6)).Append("wait 7").ToArray();
		string result = Game.Play(toResult);
		Assert.Equal("2", Get<Text>("Gold/Count").text);
		Assert.Equal("GOLD MEDALS", Get<Text>("Gold/Label").text);
		Assert.Equal("1", Get<Text>("Silver/Count").text);
		Assert.Equal("SILVER MEDAL", Get<Text>("Silver/Label").text);
		// One "dingding" sound per medal: 2 + 1 = 3.
		Assert.Equal(3, result.Split("[sound] Result: dingding").Length - 1);
		Assert.True(Active("Continue") && Active("Exit"));
		// Continue restarts at LEARN IT and clears the stored scores.
		Assert.Contains("[sound] LoadingCanvas: letslearnit", Game.Play("click Continue", "wait 1"));
		Assert.Equal(0, Score(1).score);
		// Skip(1) drops "scene Exercise" because the scene is already running after Continue. The
		// rest replays the path to Result, then Exit.
		Game.Play(toResult.Skip(1).Append("click Exit").Append("wait 0.1").ToArray());
		Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ButtonsShakeAndSmokesPlayTheirFramesOnceAndGo()
	{
		Step(1, "click QuestImage", "wait 0.15");
		Assert.NotEqual(Vector3.one, Shell.Find("QuestImage").transform.localScale);
		Game.Play("click Answer1", "wait 0.2");
		// After 0.2 seconds the smoke shows its first frame; 0.7 seconds later it has removed
		// itself from Answer1/Text.
		Assert.Equal("Smoke1_1", Get<Image>("Answer1/Text/Smoke1(Clone)").sprite.name);
		Game.Play("wait 0.7");
		Assert.Equal(Vector3.one, Shell.Find("QuestImage").transform.localScale);
		Assert.Equal(0, Shell.Find("Answer1/Text").transform.childCount);
	}

	// The rules the lesson rests on.

	[Fact]
	public void WrongThenRightScoresSilverAndLaterPressesDoNothing()
	{
		Step(1);
		string wrong = Game.Play("click Answer2", "wait 0.1");
		Assert.True(Active("Answer2/Text/Smoke2(Clone)"));
		Assert.Contains("[sound] Practice: wrong", wrong);
		Assert.Contains("[sound] Practice: that_is_a_cat", wrong);
		// A wrong answer clears isFirst and leaves the score at 0, so the later right answer earns
		// 1.
		Assert.False(Score(1).isFirst);
		Assert.Equal(0, Score(1).score);
		Game.Play("wait 3", "click Answer1");
		Assert.Equal(1, Score(1).score);
		// Once the question is answered, neither another wrong press nor calling Ans3AudioUrl
		// gives "wrong" output or changes the score.
		Assert.DoesNotContain("wrong", Game.Play("click Answer2", "call Practice ExerciseToData.Ans3AudioUrl"));
		Assert.Equal(1, Score(1).score);
	}

	/// <summary>Plays a copy of the shipped Resources whose lesson the user changed.</summary>
	static void WithLesson(Action<JObject> change, Action play)
	{
		// Every shipped file is copied into a new temporary directory with the same subfolders, so
		// the edit never touches the shipped lesson.
		string shipped = Path.Combine(AppContext.BaseDirectory, "Resources"), resources = Directory.CreateTempSubdirectory("resources").FullName;
		foreach (string f in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
		{
			Directory.CreateDirectory(Path.GetDirectoryName(f.Replace(shipped, resources)));
			File.Copy(f, f.Replace(shipped, resources));
		}
		var lesson = JObject.Parse(File.ReadAllText(Path.Combine(resources, "data", "1.json")));
		change(lesson);
		File.WriteAllText(Path.Combine(resources, "data", "1.json"), lesson.ToString());
		// Set to the copy during play and cleared in finally even if an assertion throws, so later
		// tests don't see it.
		Environment.SetEnvironmentVariable("STANDIN_RESOURCES", resources);
		try { play(); }
		finally { Environment.SetEnvironmentVariable("STANDIN_RESOURCES", null); }
	}

	[Fact]
	public void ATextQuestionAfterAPictureQuestionShowsNoAnswerPictures()
	{
		// Reversing dtE reorders the practice questions. After Answer2 and 4 seconds, question 2
		// has no answer pictures, and Back brings back the cat on question 1.
		WithLesson(lesson => lesson["dtE"] = new JArray(lesson["dtE"].Reverse()), () =>
		{
			Step(1, "click Answer2", "wait 4");
			Assert.Equal("What is this?", Get<Text>("Practice/Question").text);
			Assert.Null(Get<Image>("Answer1").overrideSprite);
			Assert.Null(Get<Image>("Answer2").overrideSprite);
			Game.Play("click Back");
			Assert.Equal("cat", Get<Image>("Answer1").overrideSprite.name);
		});
	}

	[Fact]
	public void WordInTwoEntriesWithAMissingVowelFlagAndAMissingAnswerSoundStillPlay()
	{
		WithLesson(lesson =>
		{
			// Dog's letters are split across two entries that share a soundKey, every vowel flag
			// is '0', and the first sentence's answer sound points at a file that does not exist.
			lesson["dtP"] = JArray.Parse("[{'soundKey':'dog/dog','chars':['d','o'],'sounds':['dog/d','dog/o'],'vowels':['0']}," +
				"{'soundKey':'dog/dog','chars':['g'],'sounds':['dog/g'],'vowels':['0']}]");
			lesson["dtBS"][0]["answerSound"] = "dog/missing";
		}, () =>
		{
			Step(4, "wait 0.5");
			Assert.Equal("DOG", string.Concat(Shell.Find("Phonics/Letters").GetComponentsInChildren<PhonicText>().Select(t => t.character.text)));
			Game.Play("drag Letters/Phonic(Clone) Slots/Slot(Clone)#1", "drag Letters/Phonic(Clone) Slots/Slot(Clone)#2", "drag Letters/Phonic(Clone) Slots/Slot(Clone)#3");
			// Three drags in a row spell DOG on the first try, giving 2.
			Assert.Equal(2, Score(4).score);
			Game.Play("wait 7");
			PlaceWords("This", "is", "a", "dog");
			// The missing answer sound must not raise an exception, and the lesson still reaches
			// Result.
			Assert.DoesNotContain("Exception", Game.Play("wait 4"));
			Assert.True(Active("Result"));
		});
	}

	[Fact]
	public void AnswerIsCheckedOnlyWhenAllSlotsAreFilledAndWordsMoveBetweenSlots()
	{
		Step(5);
		// With the fourth slot empty nothing is checked: isFirst stays true, and ans joins the
		// placed words in upper case without spaces.
		PlaceWords("is", "This", "a");
		Assert.True(Score(5).isFirst);
		Assert.Equal("ISTHISA", Get<Inventory>("Review").ans);
		// Filling the last slot triggers the check, which fails and clears isFirst.
		Assert.Contains("[sound] Review: wrong", Game.Play("drag " + Word("dog") + " DropSlot/Slot(Clone)#4"));
		Assert.False(Score(5).isFirst);
		// Dragging slot 1's word onto slot 2 swaps the two words, giving THISISADOG and a
		// second-try score of 1.
		Game.Play("drag DropSlot/Slot(Clone)#1/Word(Clone) DropSlot/Slot(Clone)#2");
		Assert.Equal("THISISADOG", Get<Inventory>("Review").ans);
		Assert.Equal(1, Score(5).score);
	}

	[Fact]
	public void BackIntoAStepShowsItAfresh()
	{
		Step(1, "click Back", "wait 5");
		// Going back into LEARN IT lays out its 4 words again instead of adding more.
		Assert.Equal(4, Shell.Find("Learn/Words").GetComponentsInChildren<WordClick>(true).Length);
		Game.Play("click Next", "click Next", "click Next", "wait 6", "click GiftNext", "wait 1.1", "click GiftNext", "wait 1.1", "click GiftNext", "wait 5");
		Assert.Equal("4/5", Get<Text>("Phonics/Number").text);
		// Leaving WRITE IT and coming back rebuilds it without errors, with exactly 3 letters and
		// 3 slots.
		Assert.DoesNotContain("Exception", Game.Play("click Next", "wait 5", "click Back", "wait 5"));
		Assert.Equal(3, Shell.Find("Phonics/Letters").GetComponentsInChildren<PhonicText>().Length);
		Assert.Equal(3, Shell.Find("Phonics/Slots").transform.childCount);
		// Back in SAY IT the rounds start over: Gift1 opens "d" again and Gift3 is visible.
		string again = Game.Play("click Back", "wait 6", "click Gift1", "wait 12");
		Assert.Equal("d", Get<Image>("Phonics/Picture").sprite.name);
		Assert.True(Active("Gift3"));
		Assert.DoesNotContain("Exception", again);
	}
}
