// Stand-in for Unity's UI, event system, UnityEvent and scene manager: plain components (no
// layout engine, no renderer), handlers found up the hierarchy, scenes that the host registered.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic { public string text = ""; }

	public class Image : Graphic
	{
		public Sprite sprite;
		public Sprite overrideSprite;
		public void SetNativeSize()
		{
			Sprite s = overrideSprite ?? sprite;
			// This stub sizes to the whole texture, unlike Unity, which uses the sprite's rect
			// divided by its pixels per unit.
			if (s != null) rectTransform.sizeDelta = new Vector2(s.texture.width, s.texture.height);
		}
	}

	public class Button : Behaviour, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public bool interactable = true;
		Image _image;
		public Image image { get { return _image ?? GetComponent<Image>(); } set { _image = value; } }

		public void OnPointerClick(PointerEventData eventData)
		{
			// This stub reacts to a click of any button and ignores canvas groups, unlike Unity's
			// Button, which reacts only to the left button and honours a parent CanvasGroup's
			// interactable flag.
			if (isActiveAndEnabled && interactable) onClick.Invoke();
		}
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public class HorizontalLayoutGroup : Behaviour
	{
		public float spacing;
		public RectOffset padding = new RectOffset(0, 0, 0, 0);
	}

	public class ContentSizeFitter : Behaviour { }
	public class LayoutElement : Behaviour { }
}

namespace UnityEngine
{
	public class CanvasGroup : Behaviour { public bool blocksRaycasts = true; }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> persistent = new List<UnityAction>();
		List<UnityAction> listeners = new List<UnityAction>();

		/// <summary>A listener set in the scene, as the inspector does; RemoveAllListeners keeps it.</summary>
		public void AddPersistentListener(UnityAction call) { persistent.Add(call); }
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (var call in persistent.Concat(listeners).ToArray()) call(); }

		/// <summary>Instantiate's copy: listeners on objects inside the copied tree call the copies.</summary>
		internal UnityEvent Copy(Dictionary<Object, Object> map)
		{
			var e = (UnityEvent)Activator.CreateInstance(GetType());
			Object to;
			foreach (var c in persistent)
				e.persistent.Add(c.Target is Object && map.TryGetValue((Object)c.Target, out to) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), to, c.Method) : c);
			return e;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

	public class EventSystem : Behaviour { }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		/// <summary>Calls the handlers of the nearest object up the parents that has one; returns that object.</summary>
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			for (Transform t = root.transform; t != null; t = t.parent)
				if (Execute(t.gameObject, eventData, functor)) return t.gameObject;
			return null;
		}

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			var handlers = target.components.Where(c => !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)).OfType<T>().ToArray();
			// A handler that throws stops the rest here; Unity catches each handler's exception
			// and logs it.
			foreach (var h in handlers) functor(h, eventData);
			return handlers.Length > 0;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public GameObject[] GetRootGameObjects() { return Player.roots.ToArray(); }
	}

	public static class SceneManager
	{
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string active, pending;

		/// <summary>The host's scenes: each builds its objects in code, as a scene file would hold them.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static Scene GetActiveScene() { return new Scene { name = active }; }

		/// <summary>The swap happens at the end of the frame.</summary>
		public static void LoadScene(string sceneName)
		{
			// This stub throws for an unknown name, unlike Unity, which logs an error and keeps
			// the current scene.
			if (!scenes.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded: not registered");
			pending = sceneName;
		}

		internal static void Swap()
		{
			if (pending == null) return;
			string name = pending;
			pending = null;
			Player.DestroyScene();
			active = name;
			Player.loading = true;
			try { scenes[name](); }
			finally { Player.loading = false; }
			Player.RefreshScene();
		}
	}
}
