// The scenes, built in code with the objects, components, prefabs and fields their scripts read,
// as Unity's scene files would hold them (no scene file is written). Missing art is a blank sprite.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

namespace Host
{
	/// <summary>
	/// Builders shared by every scene (ExerciseScene imports them with using static), plus the
	/// Active and Main scenes and the placeholder models that bundles resolve to.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// One prefab per model name, so a bundle asking twice for "Dog" gets the same object.
		/// </summary>
		static Dictionary<string, GameObject> models = new Dictionary<string, GameObject>();

		public static void Register()
		{
			SceneManager.RegisterScene("Active", Active);
			SceneManager.RegisterScene("Main", MainScene);
			SceneManager.RegisterScene("Exercise", ExerciseScene.Build);
			// AssetBundle.assets is set to Model, so named assets are built by it.
			AssetBundle.assets = Model;
		}

		public static GameObject Obj(string name, Transform parent = null, bool active = true)
		{
			var go = new GameObject(name);
			// SetParent with false keeps the local position, rotation and scale rather than the
			// world ones; the active flag is set after parenting.
			if (parent != null) go.transform.SetParent(parent, false);
			go.SetActive(active);
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

		public static Text Text(string name, Transform parent, string text = "")
		{
			var t = Add<Text>(Obj(name, parent));
			t.text = text;
			return t;
		}

		public static Image Image(string name, Transform parent, Sprite sprite = null)
		{
			var i = Add<Image>(Obj(name, parent));
			i.sprite = sprite;
			return i;
		}

		/// <summary>A button (Image, Button, ButtonEffect) whose onClick is set in the scene.</summary>
		public static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
		{
			var go = Obj(name, parent, active);
			// Each button's sprite is a blank that carries the button's name, and every button
			// gets a ButtonEffect; a null onClick leaves the caller to add its listener.
			Add<Image>(go).sprite = Sprite(name);
			var b = Add<Button>(go);
			Add<ButtonEffect>(go);
			if (onClick != null) b.onClick.AddPersistentListener(onClick);
			return b;
		}

		public static AudioSource Audio(GameObject go, string clip = null)
		{
			var a = Add<AudioSource>(go);
			// A null clip name leaves the source without a clip.
			a.clip = clip == null ? null : Clip(clip);
			return a;
		}

		/// <summary>
		/// Paths are under audio/, e.g. "ui/ding" loads audio/ui/ding; Resources.Load gives null
		/// when nothing is there.
		/// </summary>
		public static AudioClip Clip(string path) { return Resources.Load<AudioClip>("audio/" + path); }

		public static Sprite Sprite(string name)
		{
			// A 1×1 texture named after the sprite, used whole with a centred pivot.
			return UnityEngine.Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		}

		public static GameObject Prefab(GameObject go) { return Player.Asset(go); }

		static void Tag(Component c, string tag) { c.gameObject.tag = tag; }

		static void Active()
		{
			// RequestHttp and AppController hold references to each other; testData is the canned
			// reply, and Retry calls http.onClick.
			var http = Add<RequestHttp>(Obj("RequestHttp"));
			http.testData = "{\"code\":1,\"data\":{\"animals\":[{\"id\":\"1\",\"name\":\"Dog\"},{\"id\":\"2\",\"name\":\"Cat\"}]}}";
			var app = Add<AppController>(Obj("AppController"));
			app.requestHttp = http;
			http.appController = app;
			Add<DataManager>(Obj("DataManager"));
			Button("Retry", null, http.onClick);
		}

		/// <summary>The placeholder model a bundle names: ModelDetect with its sounds, an Animation, a collider.</summary>
		static Object Model(string name)
		{
			GameObject m;
			if (models.TryGetValue(name, out m)) return m;
			m = Prefab(Obj(name));
			Add<BoxCollider>(m);
			var anim = Add<Animation>(m);
			// The three clip names match the states that ModelDetect is given.
			foreach (string clip in new[] { "idle", "walk", "jump" }) anim.AddClip(new AnimationClip(), clip);
			var md = Add<ModelDetect>(m);
			md.anim = anim;
			md.states.AddRange(new[] { "idle", "walk", "jump" });
			md.audio = Audio(m);
			md.audioAppear = Audio(m);
			// Sounds are per model, e.g. Model("Dog") loads audio/model/Dog/sound and
			// audio/model/Dog/animal, while appear is shared.
			md.sound = Clip("model/" + name + "/sound");
			md.soundAnimal = Clip("model/" + name + "/animal");
			md.appear = Clip("model/appear");
			return models[name] = m;
		}

		public static LoadingCanvas LoadingCanvas()
		{
			// Tagged "load", with the panel inactive and one sprite and one clip for each of the
			// five stages.
			var lc = Add<LoadingCanvas>(Obj("LoadingCanvas"));
			Tag(lc, "load");
			lc.panel = Obj("Panel", lc.transform, false);
			lc.show = Image("Picture", lc.panel.transform);
			lc.text = Text("Text", lc.panel.transform);
			lc.learnIt = Sprite("learnit");
			lc.practiceIt = Sprite("practiceit");
			lc.sayIt = Sprite("sayit");
			lc.writeIt = Sprite("writeit");
			lc.reviewIt = Sprite("reviewit");
			lc.sound = Audio(lc.gameObject);
			lc.letslearnit = Clip("ui/letslearnit");
			lc.nowletspracticeit = Clip("ui/nowletspracticeit");
			lc.nowletssayit = Clip("ui/nowletssayit");
			lc.nowletswriteit = Clip("ui/nowletswriteit");
			lc.nowletsreviewit = Clip("ui/nowletsreviewit");
			return lc;
		}

		public static SwitchScene SwitchScene()
		{
			// Each scene that needs one creates its own, tagged "switchScene".
			var ss = Add<SwitchScene>(Obj("SwitchScene"));
			Tag(ss, "switchScene");
			return ss;
		}

		static PopupBox Popup()
		{
			// An inactive root with a title, content and three buttons, each labelled by a Text
			// child.
			var p = Add<PopupBox>(Obj("PopupBox", null, false));
			p.Title = Text("Title", p.transform);
			p.Content = Text("Content", p.transform);
			p.BtnOK = Button("OK", p.transform, null);
			p.BtnOkTxt = Text("Text", p.BtnOK.transform);
			p.BtnOk2 = Button("OK2", p.transform, null);
			p.BtnOk2Txt = Text("Text", p.BtnOk2.transform);
			p.BtnCancel = Button("Cancel", p.transform, null);
			p.BtnCancelTxt = Text("Text", p.BtnCancel.transform);
			return p;
		}

		static void MainScene()
		{
			// The loader starts inactive with ID 2 and is shared by every card target below.
			var loader = Add<LoadingScript>(Obj("Loader", null, false));
			loader.ID = 2;
			loader.txt = Text("Text", loader.transform);
			loader.rotate = Obj("Spinner", loader.transform).transform;
			loader.popup = Popup();

			foreach (var card in Global.listUrlCardAndroid)
			{
				// One target per card in Global.listUrlCardAndroid, named Card plus its id; the id
				// is stored as a string, which is what the shell's track command matches.
				var target = Obj("Card" + card.id);
				Add<TrackableBehaviour>(target);
				var d = Add<DownloadAssetBundle>(target);
				d.id = card.id.ToString();
				d.loading = loader;
			}

			var effect = Prefab(Obj("Effect"));
			Add<CFX_ShurikenThreadFix>(effect);
			Add<CFX_AutodestructWhenNoChildren>(effect);
			var particles = Obj("Particles", effect.transform);
			Add<ParticleSystem>(particles);
			Add<CFX_AutoDestructShuriken>(particles);
			var show = Add<ShowEffect>(Obj("ShowEffect"));
			Tag(show, "effect");
			show.effect = effect;

			Tag(Text("AnimalName", null), "nameAnimal");

			var ct = Add<ControlTarget>(Obj("ControlTarget"));
			ct.switchScene = SwitchScene();
			// The zoom controls start hidden, and the Zoom button starts with the zoomin sprite.
			ct.zoomControl = Obj("ZoomControl", ct.transform, false);
			Button("ZoomIn", ct.zoomControl.transform, ct.ZoomIn);
			Button("ZoomOut", ct.zoomControl.transform, ct.ZoomOut);
			ct.zoomin = Sprite("zoomin");
			ct.zoomout = Sprite("zoomout");
			ct.btnZoom = Button("Zoom", ct.transform, ct.ControlZoom).image;
			ct.btnZoom.sprite = ct.zoomin;
			Button("Exercise", ct.transform, ct.Exercise);

			LoadingCanvas();

			var capture = Add<CaptureImage>(Obj("CaptureImage"));
			capture.PopupObj = Obj("CapturePopup", null, false);
			capture.txt = Text("Path", capture.PopupObj.transform);
			Button("Capture", capture.transform, capture.TakePicture);

			Add<SwipeManager>(Obj("SwipeManager"));
			var swipe = Add<SwipeScript>(Obj("SwipeScript"));
			// Swipes up and down zoom in and out, the same as the two zoom buttons.
			swipe.swipeUp.AddPersistentListener(ct.ZoomIn);
			swipe.swipeDown.AddPersistentListener(ct.ZoomOut);

			Add<StartControl>(Obj("StartControl"));

			var gallery = Add<PanelObj>(Obj("Gallery"));
			// Eight gallery items, each with a picture, a name, an AudioSource and an entry in
			// imgList.
			for (int i = 0; i < 8; i++)
			{
				var item = Add<ImageObj>(Obj("Item", gallery.transform));
				item.image = Image("Picture", item.transform);
				item.text = Text("Name", item.transform);
				item.audioSource = Audio(item.gameObject);
				gallery.imgList.Add(item);
			}
		}
	}
}
