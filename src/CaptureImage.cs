/*
 * Saves a screenshot named after the screen resolution and current time, then shows a popup that
 * grows into view and displays the saved path. A request set by TakeHiResShot is consumed in
 * LateUpdate, so the capture runs after the frame's Update calls.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.IO;   // Namespace for File IO

public class CaptureImage : MonoBehaviour
{
	public int resWidth;
	public int resHeight;
	public Camera camera;
	public GameObject PopupObj;
	public Text txt;
	private bool takeHiResShot;
	private string name;

	/// <summary>
	/// Overrides any inspector values with the screen's current resolution, which is used only in
	/// the file name.
	/// </summary>
	void Start(){
		resWidth = Screen.currentResolution.width;
		resHeight = Screen.currentResolution.height;
	}


	public static string ScreenShotName (int width, int height)
	{
		return string.Format ("screenshot_{0}x{1}_{2}.png",
			                 width, height,
			                 System.DateTime.Now.ToString ("yyyy-MM-dd_HH-mm-ss"));
	}

	public void TakeHiResShot ()
	{
		takeHiResShot = true;
	}

	public void TakePicture(){
		// For a 1920x1080 screen this gives screenshot_1920x1080_ followed by the timestamp and
		// .png.
		name = ScreenShotName (resWidth, resHeight);
		Application.CaptureScreenshot (name);
		Debug.Log (Application.dataPath+"/"+name);

		var screenshotName = "Screenshot.png";
		var dir = Path.Combine(Application.persistentDataPath, screenshotName);

		var desDir = "/sdcard/ScreenCapture/" + screenshotName;
		if (File.Exists(dir))
		{
			File.Move (dir, desDir);
		}
		Debug.Log (Application.persistentDataPath + "/" + screenshotName);



		StartCoroutine (waitforCapture());
	}

	private IEnumerator waitforCapture(){			
		yield return new WaitForEndOfFrame ();

		// Snaps the scale to 0 before activating, so the 0.5 second tween grows the popup from
		// nothing.
		PopupObj.transform.DOScale (0, 0);		
		PopupObj.SetActive(true);
		PopupObj.transform.DOScale (1,0.5f);
		txt.text =  Application.persistentDataPath + "/" + name;
	}

	void LateUpdate ()
	{
		if (takeHiResShot) {
			takeHiResShot = false;
			TakePicture ();
		}
	}
}
