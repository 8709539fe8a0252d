// The start: a console host that registers the scenes (built in code, as Unity's scene files would
// hold them), loads Active, then plays typed commands, one a line, from standard input. What
// happens is the game's scripts' doing: this holds no game logic.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Vuforia;

namespace Host
{
	/// <summary>
	/// Console driver: Main loads the Active scene and then feeds each input line to Run, which
	/// turns its words into scene loads, frame waits, simulated pointer events, tracking changes or
	/// reflective calls.
	/// </summary>
	public static class Shell
	{
		public static void Main(string[] args)
		{
			Start();
			string line;
			while ((line = Console.ReadLine()) != null) Run(line);
		}

		/// <summary>
		/// Registration comes first so that Load can find "Active" by name.
		/// </summary>
		public static void Start()
		{
			Scenes.Register();
			Load("Active");
		}

		/// <summary>
		/// Plays two frames after loading, before the next command is read.
		/// </summary>
		static void Load(string scene)
		{
			SceneManager.LoadScene(scene);
			Player.Frame();
			Player.Frame();
		}

		/// <summary>One command: scene, wait, click, drag, track, lose, swipe, call, show.</summary>
		public static void Run(string line)
		{
			// Empty entries are dropped, so repeated spaces make no blank words; blank lines and
			// lines starting with # are skipped without an echo.
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			Console.WriteLine("> " + line.Trim());
			try
			{
				switch (w[0])
				{
					case "scene": Load(w[1]); break;
					// Seconds are parsed with the invariant culture, so "0.5" reads the same under
					// any locale.
					case "wait": Player.Run(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); break;
					case "click": Click(Find(w[1])); break;
					case "drag": Drag(Find(w[1]), Find(w[2])); break;
					// track and lose set the Vuforia status on the card whose DownloadAssetBundle
					// id matches, e.g. "track 2" finds the Card2 target.
					case "track": Card(w[1]).SetStatus(TrackableBehaviour.Status.TRACKED); break;
					case "lose": Card(w[1]).SetStatus(TrackableBehaviour.Status.NOT_FOUND); break;
					case "swipe": Swipe(float.Parse(w[1]), float.Parse(w[2])); break;
					// ARGS keeps its spaces: splitting into at most four parts leaves everything
					// after the method as one string, e.g. call X C.M 1 "a b" passes 1 "a b"; with
					// no ARGS an empty string is passed.
					case "call": Call(Find(w[1]), w[2], line.Trim().Split(' ', 4).ElementAtOrDefault(3) ?? ""); break;
					case "show": Show(w.Length > 1 ? Find(w[1]) : null); break;
					default: Console.WriteLine("commands: scene NAME, wait SECONDS, click NAME, drag NAME TARGET, track ID, lose ID, swipe DX DY, call NAME Component.Method ARGS, show [NAME]"); break;
				}
			}
			catch (Exception e)
			{
				// Any failure, such as a missing word or a bad number, is logged and the loop goes
				// on; a method run by Call throws wrapped in TargetInvocationException, so its
				// inner exception is logged instead.
				Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
			}
		}

		/// <summary>A name or a path of names (A/B/C), with #N to pick the Nth of equal names; active ones first.</summary>
		public static GameObject Find(string path)
		{
			// Each part searches the whole subtree below the previous match, not only its direct
			// children, so "Phonics/Text" finds a Text at any depth under Phonics.
			IEnumerable<GameObject> scope = SceneManager.GetActiveScene().GetRootGameObjects();
			GameObject found = null;
			foreach (string part in path.Split('/'))
			{
				string[] p = part.Split('#');
				// N counts from 1 and defaults to 1; #0 or an N beyond the number of matches gives
				// null and the ArgumentException below.
				int n = p.Length > 1 ? int.Parse(p[1]) : 1;
				var all = scope.SelectMany(Tree).Where(g => g.name == p[0]).ToList();
				// Active matches come first, then inactive ones, each in the depth-first order of
				// Tree.
				found = all.Where(g => g.activeInHierarchy).Concat(all.Where(g => !g.activeInHierarchy)).ElementAtOrDefault(n - 1);
				if (found == null) throw new ArgumentException("no object " + path);
				scope = found.transform.Cast<Transform>().Select(t => t.gameObject);
			}
			return found;
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			return new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(t => Tree(t.gameObject)));
		}

		static PointerEventData Pointer(GameObject at)
		{
			return new PointerEventData(null) { position = at.transform.position };
		}

		static void Click(GameObject go)
		{
			if (!go.activeInHierarchy) Console.WriteLine(go.name + " is not active");
			var data = Pointer(go);
			// Down, up and click are sent in that order; ExecuteHierarchy hands each to the
			// nearest object, from go upward, that handles it.
			ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown((PointerEventData)d));
			ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp((PointerEventData)d));
			ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(go, data, (h, d) => h.OnPointerClick((PointerEventData)d));
		}

		static void Drag(GameObject item, GameObject target)
		{
			var data = Pointer(item);
			ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(item, data, (h, d) => h.OnPointerDown((PointerEventData)d));
			// The object that took BeginDrag gets Drag and EndDrag directly; the drop is sent up
			// from the target with the position moved there, and pointer up goes back to the item.
			// Without a drag handler the sequence ends after pointer down.
			GameObject dragged = ExecuteEvents.ExecuteHierarchy<IBeginDragHandler>(item, data, (h, d) => h.OnBeginDrag((PointerEventData)d));
			if (dragged == null) { Console.WriteLine(item.name + " can't be dragged"); return; }
			data.position = target.transform.position;
			ExecuteEvents.Execute<IDragHandler>(dragged, data, (h, d) => h.OnDrag((PointerEventData)d));
			ExecuteEvents.ExecuteHierarchy<IDropHandler>(target, data, (h, d) => h.OnDrop((PointerEventData)d));
			ExecuteEvents.Execute<IEndDragHandler>(dragged, data, (h, d) => h.OnEndDrag((PointerEventData)d));
			ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(item, data, (h, d) => h.OnPointerUp((PointerEventData)d));
		}

		static TrackableBehaviour Card(string id)
		{
			// Searches all objects, inactive ones included, for the first DownloadAssetBundle with
			// that string id, and returns the TrackableBehaviour on the same object.
			var card = SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(Tree)
				.Select(g => g.GetComponent<DownloadAssetBundle>()).FirstOrDefault(d => d != null && d.id == id);
			if (card == null) throw new ArgumentException("no card target " + id);
			return card.GetComponent<TrackableBehaviour>();
		}

		static void Swipe(float dx, float dy)
		{
			// Press, halfway, release, one frame each, so Update code polling Input sees a press,
			// a move and a release; "swipe 0 100" presses at (640, 360) and releases at (640,
			// 460), past SwipeManager's default 50.
			var from = new Vector3(640, 360, 0);
			Input.SetMouse(true, from);
			Player.Frame();
			Input.SetMouse(true, from + new Vector3(dx / 2, dy / 2, 0));
			Player.Frame();
			Input.SetMouse(false, from + new Vector3(dx, dy, 0));
			Player.Frame();
		}

		static void Call(GameObject go, string target, string args)
		{
			string[] cm = target.Split('.');
			// The component is matched by its short type name, and the first public method with
			// that name and exactly as many parameters as there are JSON values is taken.
			Component c = go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == cm[0]);
			if (c == null) throw new ArgumentException(go.name + " has no " + cm[0]);
			var values = new List<JToken>();
			// ARGS is read as a run of JSON values, so 3 "Dog" true gives three arguments, each
			// converted to its parameter's type.
			var reader = new JsonTextReader(new StringReader(args)) { SupportMultipleContent = true };
			while (reader.Read()) values.Add(JToken.ReadFrom(reader));
			MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == cm[1] && x.GetParameters().Length == values.Count);
			if (m == null) throw new ArgumentException(cm[0] + " has no public " + cm[1] + " taking " + values.Count + " arguments");
			object result = m.Invoke(c, m.GetParameters().Select((p, i) => values[i].ToObject(p.ParameterType)).ToArray());
			if (m.ReturnType != typeof(void)) Console.WriteLine("-> " + result);
		}

		/// <summary>The object's active subtree: names, scale where it isn't 1, texts, sprites.</summary>
		static void Show(GameObject go)
		{
			foreach (var root in go != null ? new[] { go } : SceneManager.GetActiveScene().GetRootGameObjects())
				Print(root, 0);
		}

		static void Print(GameObject go, int depth)
		{
			// activeSelf stops at inactive objects, so a hidden subtree prints nothing.
			if (!go.activeSelf) return;
			string line = new string(' ', depth * 2) + go.name;
			if (go.transform.localScale != Vector3.one) line += " scale" + go.transform.localScale;
			var text = go.GetComponent<UnityEngine.UI.Text>();
			if (text != null) line += " \"" + text.text + "\"";
			var image = go.GetComponent<UnityEngine.UI.Image>();
			if (image != null && (image.overrideSprite ?? image.sprite) != null) line += " [" + (image.overrideSprite ?? image.sprite).name + "]";
			Console.WriteLine(line);
			foreach (Transform child in go.transform) Print(child.gameObject, depth + 1);
		}
	}
}
