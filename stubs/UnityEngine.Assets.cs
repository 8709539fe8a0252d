// Stand-in for Unity's assets and media: Resources read from a folder, sounds (nothing is heard:
// a clip that starts prints a line), pictures, animations and particles (no renderer), WWW doing
// real HTTP, and asset bundles (Unity's asset pipeline is not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>Setting STANDIN_RESOURCES (a folder); default: Resources/ beside the program.</summary>
		public static string folder
		{
			get { return Environment.GetEnvironmentVariable("STANDIN_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static T Load<T>(string path) where T : Object
		{
			string[] exts = typeof(T) == typeof(AudioClip) ? new[] { ".wav" } : typeof(T) == typeof(Texture2D) ? new[] { ".png" } : new[] { ".json", ".txt" };
			string file = exts.Select(e => Path.Combine(folder, path + e)).FirstOrDefault(File.Exists);
			if (file == null) return null;
			string key = typeof(T).Name + ":" + file;
			Object o;
			if (!cache.TryGetValue(key, out o) || !o)
			{
				byte[] data = File.ReadAllBytes(file);
				string name = Path.GetFileNameWithoutExtension(file);
				if (typeof(T) == typeof(AudioClip)) o = AudioClip.FromWav(name, data);
				else if (typeof(T) == typeof(Texture2D)) o = new Texture2D(Png.Width(data, 16), Png.Width(data, 20)) { name = name };
				else o = new TextAsset { name = name, text = Encoding.UTF8.GetString(data) };
				cache[key] = o;
			}
			return o as T;
		}
	}

	public class TextAsset : Object { public string text; }

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		/// <summary>
		/// rect and pivot are ignored here, so the sprite keeps only the texture and its name,
		/// while Unity cuts the sprite from that rectangle of the texture and places its origin at
		/// the pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, name = texture.name };
		}
	}

	public class AudioClip : Object
	{
		public float length;
		internal static AudioClip FromWav(string name, byte[] d)
		{
			int byteRate = 0, size = 0;
			for (int i = 12; i + 8 <= d.Length; i += 8 + BitConverter.ToInt32(d, i + 4))
			{
				string id = Encoding.ASCII.GetString(d, i, 4);
				if (id == "fmt ") byteRate = BitConverter.ToInt32(d, i + 16);
				if (id == "data") { size = BitConverter.ToInt32(d, i + 4); break; }
			}
			return new AudioClip { name = name, length = byteRate > 0 ? (float)size / byteRate : 0 };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float startAt = -1, endAt = -1;
		bool announced = true;
		static List<AudioSource> pending = new List<AudioSource>();

		static AudioSource() { Player.OnFrame += Announce; }

		public bool isPlaying { get { return clip != null && Time.time >= startAt && Time.time < endAt; } }
		public void Play() { PlayDelayed(0); }
		public void PlayDelayed(float delay)
		{
			if (clip == null) { endAt = -1; return; }
			startAt = Time.time + delay;
			endAt = startAt + clip.length;
			announced = false;
			if (delay <= 0) Begin(); else pending.Add(this);
		}
		public void Stop() { endAt = -1; announced = true; }

		void Begin()
		{
			if (announced || destroyed || Time.time < startAt) return;
			announced = true;
			Console.WriteLine("[sound] " + gameObject.name + ": " + clip.name);
		}

		static void Announce()
		{
			foreach (var s in pending.ToArray())
				if (s.announced || s.destroyed || Time.time >= s.startAt) { pending.Remove(s); s.Begin(); }
		}
	}

	public class Camera : Behaviour { }

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { }

	public class AnimationClip : Object { }
	public class AnimationState { public string name; }

	public class Animation : Behaviour, IEnumerable
	{
		public List<AnimationState> states = new List<AnimationState>();
		/// <summary>
		/// The clip itself is dropped and only the new name is kept, whereas Unity stores the clip
		/// under that name so that it can be played.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState { name = newName }); }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
		public bool Play(string animation)
		{
			Console.WriteLine("[animation] " + gameObject.name + ": " + animation);
			return states.Any(s => s.name == animation);
		}
	}

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool enableEmission = true;
		float until = -1;
		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			until = Time.time + duration;
			Console.WriteLine("[particles] " + gameObject.name);
			if (withChildren) foreach (var ps in GetComponentsInChildren<ParticleSystem>()) if (ps != this) ps.until = until;
		}
		public bool IsAlive(bool withChildren)
		{
			return Time.time < until || withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p != this && Time.time < p.until);
		}
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	/// <summary>Real HTTP, done when made; a coroutine that yields it goes on next frame.</summary>
	public class WWW : CustomYieldInstruction
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		public string error;
		public byte[] bytes = new byte[0];
		public float progress = 1;
		public bool isDone { get { return true; } }
		public override bool keepWaiting { get { return false; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			try
			{
				var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, Map(url));
				if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
				using (var response = client.Send(request))
				{
					bytes = response.Content.ReadAsByteArrayAsync().Result;
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.InnerException != null ? e.InnerException.Message : e.Message; }
		}

		/// <summary>Setting STANDIN_HOSTS: "name=address:port,..." maps a host name the code names to this machine.</summary>
		static string Map(string url)
		{
			var uri = new UriBuilder(url);
			foreach (var pair in (Environment.GetEnvironmentVariable("STANDIN_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = pair.Split('=');
				if (kv[0].Trim() != uri.Host) continue;
				string[] hp = kv[1].Trim().Split(':');
				uri.Host = hp[0];
				if (hp.Length > 1) uri.Port = int.Parse(hp[1]);
			}
			return uri.Uri.ToString();
		}
	}

	public class AssetBundle : Object
	{
		/// <summary>The host's prefabs by asset name, as a bundle's build would hold them.</summary>
		public static Func<string, Object> assets;
		string assetName;

		/// <summary>The bundle's bytes name its asset.</summary>
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			string n = Encoding.UTF8.GetString(binary).Trim();
			return new AssetBundle { assetName = n, name = n };
		}
		public Object[] LoadAllAssets()
		{
			Object o = assets == null ? null : assets(assetName);
			return o ? new[] { o } : new Object[0];
		}
		/// <summary>
		/// The argument is ignored here; in Unity, true also destroys the objects already loaded
		/// from the bundle, while false leaves them.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	static class Png
	{
		internal static int Width(byte[] d, int at) { return d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3]; }

		/// <summary>A white RGB picture of that size.</summary>
		internal static byte[] Blank(int width, int height)
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				var row = Enumerable.Repeat((byte)255, width * 3 + 1).ToArray();
				row[0] = 0;
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			Put(ihdr, 0, width); Put(ihdr, 4, height);
			ihdr[8] = 8; ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[4];
			Put(head, 0, data.Length);
			s.Write(head, 0, 4);
			byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			Put(head, 0, (int)~crc);
			s.Write(head, 0, 4);
		}
	}
}
