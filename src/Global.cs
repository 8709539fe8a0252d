/*
 * Shared static state: the scanned card ID (-1 for none), the previous scene name, and the card
 * list parsed from the cards resource when the class is first initialized.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public static class Global {

	public static int CardID = -1;
	public static string preSceneName = "Main";
	public static List<linkThu> listUrlCardAndroid = JsonConvert.DeserializeObject<List<linkThu>> (Resources.Load<TextAsset> ("cards").text);

	[Serializable]
	public class linkThu {
		public int id;
		public string url;
		public string name;
		public int version;
	}
}
