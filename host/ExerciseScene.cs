// The lesson scene: ControlExerciseMove and one panel of each kind it steps through, with the
// prefabs, sounds and fields their scripts read.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes;

namespace Host
{
	/// <summary>
	/// Builds the lesson scene that Scenes.Register names "Exercise": a ControlExerciseMove wired
	/// to its Learn, Practice, Phonics, Review and Result panels, plus the shared prefabs, sounds
	/// and the Next and Back buttons.
	/// </summary>
	public static class ExerciseScene
	{
		public static void Build()
		{
			// Tagged "ControlExercise"; cardId 1 is the card whose lesson Awake reads when
			// Global.CardID is still -1.
			var cem = Add<ControlExerciseMove>(Obj("ControlExercise"));
			cem.tag = "ControlExercise";
			cem.cardId = 1;
			// Both smoke prefabs are built once and handed through Smokes to the Practice, Phonics
			// and Review panels.
			var smoke1 = Smoke("Smoke1");
			var smoke2 = Smoke("Smoke2");
			// One slot prefab serves both Phonics and Review as slotPrefab, and the line prefab
			// below serves both Learn and Review.
			var slot = Prefab(Obj("Slot"));
			Add<Slot>(slot);
			Add<Image>(slot);
			Add<LayoutElement>(slot);
			Add<HorizontalLayoutGroup>(slot);
			var line = Prefab(Obj("Line"));
			Add<HorizontalLayoutGroup>(line);

			// LEARN IT
			var learn = cem.learn = Add<DataToBuildingSentenceClick>(Panel("Learn", 700));
			learn.FullImage = Image("Picture", learn.transform);
			learn.dropSlot = Obj("Words", learn.transform).transform;
			learn.linePrefab = line;
			// The word button gets no listener here because its click target, WordClick.ClickText,
			// exists only once the component is added on the next line.
			var toClick = Button("WordToClick", null, null);
			var wc = Add<WordClick>(toClick.gameObject);
			toClick.onClick.AddPersistentListener(wc.ClickText);
			wc.character = Text("Text", wc.transform);
			// Sub starts inactive, and its text and picture are children of it.
			wc.subObject = Obj("Sub", wc.transform, false);
			wc.subText = Text("Text", wc.subObject.transform);
			wc.subImage = Image("Picture", wc.subObject.transform);
			wc.sound = Audio(wc.gameObject);
			learn.wordClickPrefab = Prefab(wc.gameObject);
			learn.Animal = Add<DisplayAnimal>(Obj("Animal", learn.transform));
			learn.Animal.cardAnimalId = 1;
			learn.audioEx = Audio(learn.gameObject);
			Button("Sentence", learn.transform, learn.PlayAudio);
			Button("ShowAnimal", learn.transform, learn.ShowAnimal);
			Button("HideAnimal", learn.transform, learn.HideAnimal);
			Button("AnimalSound", learn.transform, learn.ClickAnimalAudio);

			// PRACTICE IT
			var practice = cem.practice = Add<ExerciseToData>(Panel("Practice", 1000));
			Smokes(practice, smoke1, smoke2);
			practice.displayNumberQuestion = Text("Number", practice.transform);
			practice.quest = Text("Question", practice.transform);
			// The question image's button starts inactive; only its Image is kept in questImage,
			// while its click plays AudioQuestImage.
			practice.questImage = Button("QuestImage", practice.transform, practice.AudioQuestImage, false).image;
			// Each answer's Image is stored as ans1url or ans2url, and the answer text is a child
			// of that button.
			practice.ans1url = Button("Answer1", practice.transform, practice.Ans1AudioUrl).image;
			practice.ans1 = Text("Text", practice.ans1url.transform);
			practice.ans2url = Button("Answer2", practice.transform, practice.Ans2AudioUrl).image;
			practice.ans2 = Text("Text", practice.ans2url.transform);
			practice.audioEx = Audio(practice.gameObject);
			practice.audioEffect = Audio(practice.gameObject);
			practice._correct = Clip("ui/correct");
			practice._wrong = Clip("ui/wrong");

			// SAY IT and WRITE IT
			var phonics = cem.phonics = Add<DataToPhonics>(Panel("Phonics", 1000));
			Smokes(phonics, smoke1, smoke2);
			phonics.displayNumberQuestion = Text("Number", phonics.transform);
			phonics.dropSlot = Obj("Letters", phonics.transform).transform;
			// The letters row sizes itself to its content and lays its tiles out horizontally.
			Add<ContentSizeFitter>(phonics.dropSlot.gameObject);
			Add<HorizontalLayoutGroup>(phonics.dropSlot.gameObject);
			phonics.dropEmpty = Obj("Slots", phonics.transform).transform;
			phonics.img = Image("Picture", phonics.transform);
			phonics.slotPrefab = slot;
			var tile = Button("Phonic", null, null).gameObject;
			var pt = Add<PhonicText>(tile);
			pt.character = Text("Text", tile.transform);
			var drag = Add<DragHandeler>(tile);
			// PhonicText and DragHandeler share one AudioSource on the tile, whereas the Review
			// word gets two of its own.
			pt.sound = drag._audio = Audio(tile);
			drag.ding = Clip("ui/ding");
			Add<CanvasGroup>(tile);
			phonics.phonicPrefab = Prefab(tile);
			phonics.audioEx = Audio(phonics.gameObject);
			phonics.dragtobox = Clip("ui/dragtobox");
			// TotalWordPhonics reads the panel as dbs and the Slots object through its private
			// slots field, which is set by reflection.
			var total = Add<TotalWordPhonics>(phonics.gameObject);
			total.dbs = phonics;
			Slots(total, phonics.dropEmpty);
			total.totalText = Text("Total", phonics.transform);
			var gifts = Add<SelectGifts>(phonics.gameObject);
			// Each gift is a button with no listener and a Gift component; next and back start
			// inactive, and WRITE IT hides them again when it starts.
			gifts.gift1 = MakeGift("Gift1", phonics.transform);
			gifts.gift2 = MakeGift("Gift2", phonics.transform);
			gifts.gift3 = MakeGift("Gift3", phonics.transform);
			gifts.next = Button("GiftNext", phonics.transform, null, false);
			gifts.back = Button("GiftBack", phonics.transform, null, false);
			gifts.nextSprite = Sprite("next");
			gifts.finishSprite = Sprite("finish");
			gifts.BtnSound = Button("BtnSound", phonics.transform, phonics.PlayAudio, false).gameObject;
			gifts.aud = Audio(phonics.gameObject);
			gifts.aud2 = Audio(phonics.gameObject);
			gifts.fly = Clip("ui/fly");
			gifts.click = Clip("ui/click");
			gifts.appear = Clip("ui/appear");
			gifts.sayafterme = Clip("ui/sayafterme");
			// Stars is a root object rather than a child of Phonics, so Show deactivating the
			// panels leaves it active.
			var stars = Add<StarEffect>(Obj("Stars"));
			stars.tag = "stareffect";
			stars.effect = Add<ParticleSystem>(stars.gameObject);

			// REVIEW IT
			var review = cem.review = Add<DataToBuildingSentence>(Panel("Review", 400));
			Smokes(review, smoke1, smoke2);
			review.displayNumberQuestion = Text("Number", review.transform);
			review.questTxt = Text("Question", review.transform);
			review.dropSlot = Obj("DropSlot", review.transform).transform;
			review.dragSlot = Obj("DragSlot", review.transform).transform;
			review.slotPrefab = slot;
			review.linePrefab = line;
			review.slotDash = Sprite("slotdash");
			// The Review word prefab carries ShuffleText and DragHandeler; the drag variable is
			// reused from the Phonic tile, which was already made a prefab.
			var word = Add<ShuffleText>(Obj("Word"));
			word.character = Text("Text", word.transform);
			drag = Add<DragHandeler>(word.gameObject);
			drag._audio = Audio(word.gameObject);
			drag._audio2 = Audio(word.gameObject);
			drag.ding = Clip("ui/ding");
			Add<CanvasGroup>(word.gameObject);
			review.wordPrefab = Prefab(word.gameObject);
			review.audioEx = Audio(review.gameObject);
			review.audioEffect = Audio(review.gameObject);
			review._correct = Clip("ui/correct");
			review._wrong = Clip("ui/wrong");
			// Inventory is wired like TotalWordPhonics but gets review.dropSlot as its slots
			// field.
			var inventory = Add<Inventory>(review.gameObject);
			inventory.dbs = review;
			Slots(inventory, review.dropSlot);
			inventory.totalText = Text("Total", review.transform);
			Button("QuestSound", review.transform, review.PlayAudio);

			// Result
			var result = cem.result = Add<Result>(Obj("Result", null, false));
			result.ControlEx = cem;
			result.panelGold = Obj("Gold", result.transform);
			result.golden = Text("Count", result.panelGold.transform);
			result.txtGold = Text("Label", result.panelGold.transform);
			result.panelSilver = Obj("Silver", result.transform);
			result.silver = Text("Count", result.panelSilver.transform);
			result.txtSilver = Text("Label", result.panelSilver.transform);
			var cont = Button("Continue", result.transform, null);
			// The EndGameButton is added before its btnContinue is registered as Continue's
			// listener; Exit gets no listener here, only an ExitButton.
			cont.onClick.AddPersistentListener(Add<EndGameButton>(cont.gameObject).btnContinue);
			result.btn1 = cont.gameObject;
			result.btn2 = Button("Exit", result.transform, null).gameObject;
			Add<ExitButton>(result.btn2);
			result.finish = Audio(result.gameObject);
			result.ding = Audio(result.gameObject);
			result.congratulations = Clip("ui/congratulations");
			result.dingding = Clip("ui/dingding");
			result.btn = Clip("ui/button");

			// Show uses loadingCanvas for stage changes; SwitchScene and the Next and Back buttons
			// are root objects, outside every panel.
			cem.loadingCanvas = LoadingCanvas();
			SwitchScene();
			Button("Next", null, cem.Next);
			Button("Back", null, cem.Preview);
		}

		/// <summary>
		/// Makes an inactive root object sized width by 600; the cast throws if its transform is
		/// not a RectTransform.
		/// </summary>
		static GameObject Panel(string name, float width)
		{
			var go = Obj(name, null, false);
			((RectTransform)go.transform).sizeDelta = new Vector2(width, 600);
			return go;
		}

		static GameObject Smoke(string name)
		{
			// A smoke prefab plays four sprites named NAME_0 to NAME_3 over 0.5 s in total, e.g.
			// Smoke1_0 to Smoke1_3 for "Smoke1".
			var play = Add<PlaySpriteAuto>(Prefab(Obj(name)));
			Add<Image>(play.gameObject);
			play._totalAnimTimeInSeconds = 0.5f;
			for (int i = 0; i < 4; i++) play._sprites.Add(Sprite(name + "_" + i));
			return play.gameObject;
		}

		/// <summary>
		/// Gives a panel an AnimationWithSmoke that points at both shared smoke prefabs.
		/// </summary>
		static void Smokes(Component panel, GameObject smoke1, GameObject smoke2)
		{
			var a = Add<AnimationWithSmoke>(panel.gameObject);
			a.prefabSmoke1 = smoke1;
			a.prefabSmoke2 = smoke2;
		}

		// The scripts' [SerializeField] private slots, as the scene sets them.
		static void Slots(Component c, Transform slots)
		{
			// GetType gives the runtime type, so the private field must be declared on that class
			// itself; if no field named "slots" is found, GetField returns null and SetValue
			// throws NullReferenceException.
			c.GetType().GetField("slots", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, slots);
		}

		/// <summary>
		/// Returns the gift button's GameObject, with no click listener.
		/// </summary>
		static GameObject MakeGift(string name, Transform parent)
		{
			var b = Button(name, parent, null);
			Add<Gift>(b.gameObject);
			return b.gameObject;
		}
	}
}
