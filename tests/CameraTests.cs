using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Text;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CameraTests
{
	static CameraTests()
	{
		// A second card the user added (list entry and bundle zip), and a third with no bundle.
		string file = Path.Combine(System.AppContext.BaseDirectory, "bundles", "2.zip");
		// ZipArchiveMode.Create refuses an existing file, so a run over an earlier output folder
		// would throw without this delete; deleting a missing file does nothing.
		File.Delete(file);
		using (var zip = ZipFile.Open(file, ZipArchiveMode.Create))
		using (var entry = zip.CreateEntry("cat.bundle").Open())
			entry.Write(Encoding.UTF8.GetBytes("Cat"));
		// The URL ends in android/<id>, which the server answers with <id>.zip; Game's
		// STANDIN_HOSTS routes bundles.example to it.
		Global.listUrlCardAndroid.Add(new Global.linkThu { id = 2, url = "http://bundles.example/bundle/android/2", name = "Cat", version = 1 });
		Global.listUrlCardAndroid.Add(new Global.linkThu { id = 3, url = "http://bundles.example/bundle/android/3", name = "Owl", version = 1 });
	}

	/// <summary>
	/// The first child of the card object is the loaded model; null means nothing was placed on the
	/// card.
	/// </summary>
	static GameObject Model(string card) { return Shell.Find(card).transform.childCount > 0 ? Shell.Find(card).transform.GetChild(0).gameObject : null; }

	[Fact]
	public void ScanDownloadsOnceShowsModelSoundEffectAndName()
	{
		Game.NewCache();
		string first = Game.Play("scene Main", "track 1", "lose 1", "track 1", "wait 0.5");
		// Splitting on the server's log prefix and dropping the first piece leaves one piece per
		// request, so Single proves the second track reused the first download.
		Assert.Single(first.Split("bundle 1 -> ").Skip(1));
		Assert.Equal(1, Shell.Find("Card1").transform.childCount);
		Assert.Equal("Loading: 0/1", Shell.Find("Loader/Text").GetComponent<Text>().text);
		Assert.False(Shell.Find("Loader").activeSelf);
		Assert.Contains("[sound] Dog(Clone): appear", first);
		Assert.Contains("[sound] Dog(Clone): sound", first);
		Assert.Equal(ControlTarget.Target, Model("Card1"));
		Assert.Equal("DOG", Shell.Find("AnimalName").GetComponent<Text>().text);
		Assert.NotNull(Shell.Find("Card1/Dog(Clone)/Effect(Clone)"));
		Game.Play("wait 2");
		// After two seconds the effect child under the model is gone.
		Assert.Equal(0, Model("Card1").transform.childCount);

		string again = Game.Play("click Zoom", "click ZoomIn", "lose 1", "track 1", "wait 0.5");
		Assert.DoesNotContain("bundle 1", again);
		Assert.Contains("[sound] Dog(Clone): sound", again);
		// Losing and tracking the card again puts the zoomed model back to scale one.
		Assert.Equal(Vector3.one, Model("Card1").transform.localScale);

		// A fresh scene with the same cache folder loads card 1 without asking the server.
		Assert.DoesNotContain("bundle 1", Game.Play("scene Main", "track 1", "wait 0.5"));
	}

	[Fact]
	public void SecondCardGetsItsOwnModelAndBecomesTheTarget()
	{
		Game.Play("scene Main", "track 1", "wait 0.5", "track 2", "wait 0.5");
		Assert.Equal("Cat(Clone)", Model("Card2").name);
		Game.Play("lose 2", "track 1");
		Assert.Equal(ControlTarget.Target, Model("Card1"));
	}

	[Fact]
	public void CardWithNoBundleShowsNothingAndLogsWhy()
	{
		string output = Game.Play("scene Main", "track 3", "wait 0.5");
		Assert.Contains("bundle 3 -> 404", output);
		Assert.Contains("Download failed", output);
		Assert.Null(Model("Card3"));
		Assert.False(Shell.Find("Loader").activeSelf);
	}

	[Fact]
	public void ZoomStepsStopAtThreeEachWayAndResetWhenLost()
	{
		Game.Play("scene Main", "track 1", "wait 0.5", "lose 1", "track 1", "click Zoom");
		Assert.True(Shell.Find("ZoomControl").activeSelf);
		Assert.Equal("zoomout", Shell.Find("Zoom").GetComponent<Image>().sprite.name);
		Game.Play("click ZoomIn", "click ZoomIn", "click ZoomIn", "click ZoomIn");
		// 1.25 cubed is 1.953125, so the fourth ZoomIn changed nothing: three steps up at most.
		Assert.Equal(1.953125f, Model("Card1").transform.localScale.x, 3);
		Game.Play("lose 1", "track 1", "click ZoomIn", "click ZoomIn", "click ZoomIn");
		// After lose and track, three ZoomIns reach 1.953125 again, so the step count was reset
		// along with the scale.
		Assert.Equal(1.953125f, Model("Card1").transform.localScale.x, 3);
		for (int i = 0; i < 7; i++) Game.Play("click ZoomOut");
		// Three ZoomOuts return to 1, three more give 0.8³ = 0.512, and the seventh is ignored.
		Assert.Equal(0.512f, Model("Card1").transform.localScale.x, 3);
		Game.Play("click Zoom");
		Assert.False(Shell.Find("ZoomControl").activeSelf);
	}

	[Fact]
	public void WithNoTargetZoomAndExerciseDoNothing()
	{
		Game.Play("scene Main");
		// Cleared after the scene starts, so the buttons below have no model to act on.
		ControlTarget.Target = null;
		Game.Play("click Zoom", "click ZoomIn", "click Exercise", "wait 0.1");
		Assert.False(Shell.Find("LoadingCanvas/Panel").activeSelf);
		Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void TapPlaysTheAnimalsSoundAndAClip()
	{
		string output = Game.Play("scene Main", "track 1", "wait 0.5", "click Card1/Dog(Clone)");
		// The clip is one of three, so the pattern accepts any of them after the animal's sound.
		Assert.Matches(@"\[sound\] Dog\(Clone\): animal\n\[animation\] Dog\(Clone\): (idle|walk|jump)", output);
	}

	[Fact]
	public void ExerciseLoadsTheLessonOfTheTarget()
	{
		Game.Play("scene Main", "track 1", "wait 0.5", "click Exercise");
		Assert.True(Shell.Find("LoadingCanvas/Panel").activeSelf);
		Game.Play("wait 0.1");
		Assert.Equal("Exercise", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		// The lesson's card id comes from the target, which card 1 supplied.
		Assert.Equal(1, Global.CardID);
	}

	[Fact]
	public void CaptureWritesTheScreenshotAndShowsItsPath()
	{
		Game.NewCache();
		Game.Play("scene Main", "click Capture", "wait 0.1");
		string path = Shell.Find("CapturePopup/Path").GetComponent<Text>().text;
		// The file name carries the 1280x720 size and a stamp of digits, dashes and underscores.
		Assert.Matches(@"/screenshot_1280x720_[-_0-9]+\.png$", path);
		Assert.True(File.Exists(path));
		File.Delete(path);
		Game.Play("call CaptureImage CaptureImage.TakeHiResShot", "wait 0.1");
		Assert.True(File.Exists(Shell.Find("CapturePopup/Path").GetComponent<Text>().text));
	}

	[Fact]
	public void SwipesReachTheirEvents()
	{
		Game.Play("scene Main", "scene Main", "track 1", "wait 0.5", "lose 1", "track 1", "swipe 0 200");
		// A swipe up zooms one step: 1.25. Two swipes down give 1.25 × 0.8 × 0.8 = 0.8.
		Assert.Equal(1.25f, Model("Card1").transform.localScale.x, 3);
		Game.Play("swipe 0 -200", "swipe 0 -200");
		Assert.Equal(0.8f, Model("Card1").transform.localScale.x, 3);
		string output = Game.Play("swipe -200 0", "swipe 200 10", "swipe 5 5");
		Assert.Contains("Left\n", output);
		Assert.Contains("Right\n", output);
		// Left and right swipes, and one too short to count, leave the scale unchanged.
		Assert.Equal(0.8f, Model("Card1").transform.localScale.x, 3);
	}

	[Fact]
	public void GalleryShowsAPageOfEightAndPressPlaysSound()
	{
		var items = new List<string>();
		for (int i = 0; i < 10; i++) items.Add("{\"id\":" + i + ",\"name\":\"A" + i + "\",\"imageUrl\":\"dog/dog\",\"audioPath\":\"dog/is\"}");
		Game.Play("scene Main", "call Gallery PanelObj.SetData 1 [" + string.Join(",", items) + "]");
		// Ten items at eight per page leave A8 and A9 for page 1, so slot Item#2 shows A9 with id
		// 9 and Item#3 is hidden.
		Assert.Equal("A9", Shell.Find("Gallery/Item#2/Name").GetComponent<Text>().text);
		Assert.Equal(9, Shell.Find("Gallery/Item#2").GetComponent<ImageObj>().id);
		Assert.False(Shell.Find("Gallery/Item#3").activeSelf);
		Assert.Contains("[sound] Item: is", Game.Play("click Gallery/Item#2"));
	}

	[Fact]
	public void LoaderCountsWaitsAndTimesOut()
	{
		Game.Play("scene Main", "call Loader LoadingScript.AddCount", "call Loader LoadingScript.MinusCount");
		Assert.False(Shell.Find("Loader").activeSelf);
		Game.Play("call Loader LoadingScript.AddCount", "call Loader LoadingScript.AddCount", "call Loader LoadingScript.MinusCount", "wait 0.1");
		// Two adds and one subtract leave one of two loads pending.
		Assert.Equal("Loading: 1/2", Shell.Find("Loader/Text").GetComponent<Text>().text);
		// Waiting past the loader's time limit opens the popup; OK closes it and hides the loader.
		Game.Play("wait 31");
		Assert.Equal("Response time too long!!!", Shell.Find("PopupBox/Content").GetComponent<Text>().text);
		Game.Play("click PopupBox/OK");
		Assert.False(Shell.Find("PopupBox").activeSelf);
		Assert.False(Shell.Find("Loader").activeSelf);
	}

	[Fact]
	public void PopupBoxButtonsRunTheirCallbacks()
	{
		Game.Play("scene Main");
		var popup = Shell.Find("PopupBox").GetComponent<PopupBox>();
		var calls = new List<string>();
		popup.CreatePopup("Quit?", () => calls.Add("ok"), "Exit", 1, "Yes", "No");
		popup.SetCancelCallback(() => calls.Add("cancel"));
		popup.SetOnExitCallback(() => calls.Add("exit"));
		Assert.False(Shell.Find("PopupBox/OK").activeSelf);
		Game.Play("click PopupBox/OK2");
		popup.CreatePopup("Quit?", () => calls.Add("ok"), "Exit", 1);
		Game.Play("click PopupBox/Cancel");
		popup.CreatePopup("Saved", "Info", 1);
		Game.Play("click PopupBox/OK2");
		// OK2 on the two-button popup runs ok then exit; Cancel runs only cancel; OK2 on the popup
		// with no callback runs only exit, so the exit callback outlives CreatePopup.
		Assert.Equal(new[] { "ok", "exit", "cancel", "exit" }, calls);
	}

	[Fact]
	public void SceneStartResetsTheFirstTrackFlag()
	{
		// Set before the scene loads, so the assertion shows the scene's start clears it.
		ControlManager.setFirstTrack();
		Game.Play("scene Main");
		Assert.False(ControlManager.getFirstTrack());
	}
}
