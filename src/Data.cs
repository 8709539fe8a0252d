/*
 * A serializable record of an item's image URL, name, id and audio path.
 */
using System;

[Serializable]
public class Data {
	public string imageUrl;
	public string name;
	public int id;
	public string audioPath;
}
