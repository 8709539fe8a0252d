/*
 * Caches downloaded zip files under the persistent data path and loads asset bundles from them
 * into a static table keyed by URL plus version. DownLoadZip fetches a file unless a cached copy
 * exists and no update is asked for. LoadZip must run afterwards: it unzips the first entry and
 * registers its bundle. getAssetBundle and Unload then look the bundle up by the same URL and
 * version, e.g. version 3 gives the URL followed by "3".
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;

public static class AssetBundleObj {

	static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle> ();

	public static IEnumerator DownLoadZip (string url, string cacheName, bool isUpdate) {
		string path = Path.Combine (Application.persistentDataPath, cacheName);
		if (File.Exists (path) && !isUpdate) {
			yield break;
		}
		WWW www = new WWW (url);
		yield return www;
		if (www.error != null) {
			Debug.Log ("Download failed: " + url + " - " + www.error);
		} else {
			File.WriteAllBytes (path, www.bytes);
		}
	}

	public static IEnumerator LoadZip (string url, string cacheName, int version) {
		string path = Path.Combine (Application.persistentDataPath, cacheName);
		if (!File.Exists (path)) {
			Debug.Log ("No cached bundle: " + path);
			yield break;
		}
		using (ZipArchive zip = new ZipArchive (File.OpenRead (path))) {
			MemoryStream bytes = new MemoryStream ();
			zip.Entries [0].Open ().CopyTo (bytes);
			bundles [url + version] = AssetBundle.LoadFromMemory (bytes.ToArray ());
		}
	}

	public static AssetBundle getAssetBundle (string url, int version) {
		AssetBundle bundle;
		bundles.TryGetValue (url + version, out bundle);
		return bundle;
	}

	public static void Unload (string url, int version, bool unloadAll) {
		AssetBundle bundle = getAssetBundle (url, version);
		if (bundle != null) {
			bundle.Unload (unloadAll);
		}
		// The key is removed even when no bundle was found.
		bundles.Remove (url + version);
	}
}
