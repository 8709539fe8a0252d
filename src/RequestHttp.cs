/*
 * Posts activation-related forms over HTTP and acts on the JSON replies. Each send method builds a
 * WWWForm, posts it with WWW and starts WaitForRequest tagged with a request type; that coroutine
 * tracks progress, unescapes the body and passes it to ParseJSON. ParseJSON fires responseSuccess
 * or reponsefail from the top-level code and saves the active id, email and phone through
 * DataManager.instance. These callbacks are shared by every request, so callers set them before
 * sending.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;

public class RequestHttp : MonoBehaviour {

	#region Singleton
	public AppController appController;
	public string testData;

	private AsyncOperation async;
	/// <summary>
	/// Request progress as a whole percentage from 0 to 100, updated every frame while a request is
	/// in flight.
	/// </summary>
	public int progress;
	private float m_CurrentValue = 0;

	/// <summary>
	/// Run by onClick; it is set only after a failed request and is left as it was when a later
	/// request succeeds.
	/// </summary>
	public callback Onclick;
	private string animalsResponse;

	public delegate void callback();
	/// <summary>
	/// Invoked from ParseJSON when the top-level code reads "1"; reponsefail gets any other code
	/// value.
	/// </summary>
	public callback responseSuccess;
	public callback reponsefail;
	public enum type
	{
		activeRequire, //send code version. Check requie active or not
		checkActive, // send macid. Check actived or not
		active, // active and get code_active
		updateInfo, // sau khi active xong thì lưu lại email và số điện thoại
		deactive,
	};

    private string ACTIVE_REQUIRE = "http://appstore.example/junior/active-require.php";
    private string CHECK_ACTIVED_URL = "http://appstore.example/junior/check-actived.php";
    private string ACTIVE_URL = "http://appstore.example/junior/active.php";
    private string UPDATE_INFO_URL = "http://appstore.example/junior/update-info.php";
	private string DEACTIVATE_URL = "http://appstore.example/junior/deactive.php";

    string demoCode = "DEMO_CODE_PLACEHOLDER";

	string khunglong = "Khủng long";
	#endregion

	void Start () {
    }

	

	// Validate email
	public bool checkValidateEmail(string mail)
	{
		// Case-insensitive match of the whole string against an address pattern; a null mail makes
		// Regex.IsMatch throw.
		bool isEmail = Regex.IsMatch (mail, @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase);
		return isEmail;
	}

    IEnumerator WaitForRequest(WWW www, type _type)
    {
		Debug.Log ("Wait");

		while (!www.isDone) {
			m_CurrentValue = www.progress * 100;
			progress = Mathf.RoundToInt(m_CurrentValue);

			yield return null;
		}

		yield return www;
        // check for errors
        if (www.error == null)
        {
			Debug.Log ("Reponse");

            string response = www.text;
		int count = 0;

            	Debug.Log(response);

            	// Turns escaped quotes into plain quotes and doubled backslashes into single ones,
            	// so a body that arrives as escaped JSON text becomes parseable.
            	response = response.Replace(@"\" + '"', '"' + string.Empty);
            	response = response.Replace(@"\\", @"\");
            	Debug.Log(response);
		// A body that is not a JSON object makes the cast yield null, which ParseJSON only logs.
		ParseJSON(0, Json.Deserialize(response) as Dictionary<string, object>, ref count, _type, response);
        }
        else
        {
			Debug.Log ("WWW Error: "+ www.error);
			// Only a failed check-active request gets a retry through appController; for other
			// types the stored delegate does nothing when clicked.
			Onclick = delegate { 
				if (_type == type.checkActive) {
					appController.sendRequestCheckActiveOrNot ();
				}
			};
        }
    }

	public void onClick()
	{
		if (Onclick != null) {
			Onclick ();
		}

	}

    public void DoTest()
    {
		string test = "{ \"int\" : 1, \"array\" : { \"int\" : 2, \"numbers\": { \"number1\" : 1 }}}";
		string success = "{\"code\":1,\"msg\":\"active success\",\"data\":{\"code_active_id\":\"52\"}}";

		string successCheck = "{\"code\":1,\"msg\":\"active success\",\"data\":{\"code_active_id\":\"52\"}}";
		animalsResponse = "{\"code\" : 1, \"email\" : \"user@mail.example\", \"phone\" : \"0100000000\", \"animals\" : [{\"id\" : \"1\", \"name\": \"dog\", \"status\" : \"abc\"},{\"id\" : \"2\", \"name\": \"cat\", \"status\" : \"abc\"}]}";
		string arr = "[{\"id\" : \"1\", \"name\": \"dog\", \"status\" : \"abc\"},{\"id\" : \"2\", \"name\": \"cat\", \"status\" : \"abc\"},{}]";
		string reponse = "{\"code\":\"1\",\"msg\":\"active success\",\"data\":{\"code_active_id\":\"52\",\"animals\":[{\"id\":\"1\",\"name\":\"Khủng long\"},{\"id\":\"3\",\"name\":\"Nhu1ec7n xanh\"},{\"id\":\"4\",\"name\":\"Ngu1ef1a\"}]}}";
		
		int count = 0;


		Debug.Log (testData);

		string getAnimalFromCodeActivated = "[{\"name\":\"son\",\"age\":21,\"hobby\":[\"baseball\",\"car\"]},{\"name\":\"daughter\",\"age\":18,\"hobby\":[\"shopping\",\"tv game\"]},{\"name\":\"daddy\",\"age\":42,\"hobby\":[\"car\",\"fishing\"]}]";
		// Wraps testData in brackets so it parses as a list; each entry needs a data object
		// holding an animals list, whose id and name pairs are logged.
		IList responses = (IList)Json.Deserialize("[" + this.testData + "]");

		foreach (IDictionary entry in responses) {
			
				IDictionary dataCodeActivated = (IDictionary)entry ["data"];


				IList animals = (IList)dataCodeActivated ["animals"];
				foreach (IDictionary animal in animals) {
					string name = (string)animal ["name"];
					Debug.Log(animal["id"] + " - " + name);
				}

			

		}
    }


	/// <summary>
	/// Recursive walk: a nested object is parsed one level deeper, and every other value is a leaf
	/// that bumps count. Callbacks fire mid-walk, as soon as the top-level code key is visited. For
	/// {"code":1,"data":{"code_active_id":"52"}}, code gives success and "52" is saved as the
	/// active code; objects deeper than level 1 trigger nothing.
	/// </summary>
	private void ParseJSON(int level, Dictionary<string, object> dictToParse, ref int count, type _type, string text)
	{
		if (dictToParse != null)
		{
			Debug.Log ("abc");
			foreach (KeyValuePair<string, object> item in dictToParse)
			{
				if (item.Value is Dictionary<string, object>)
				{
					Debug.Log("NESTED MODE");
					ParseJSON(level + 1, item.Value as Dictionary<string, object>, ref count, _type, text);
				}
				else
				{
					
					count++;
					Debug.Log("Level: " + level + ", Key: " + item.Key + ", Value: " + item.Value.ToString());

					if (level == 0) {
						Debug.Log ("level == 0");
						if (item.Key == "code") {
							// Comparing the string form accepts both the number 1 and the text
							// "1".
							if (item.Value.ToString () == "1") {
								// success
								Debug.Log("success");
								if (responseSuccess != null)
									responseSuccess ();
								
							} else {
								Debug.Log("failed");
								if (reponsefail != null)
									reponsefail ();
							}
						}

					} else if (level == 1) {
						Debug.Log ("level == 1");
						if (item.Key == "code_active_id") {
							Debug.Log ("save code_active_id");
							DataManager.instance.saveActiveCode(item.Value.ToString());
						}
						if (item.Key == "email") {
							Debug.Log ("save mail");
							DataManager.instance.saveEmail(item.Value.ToString());
						}
						if (item.Key == "phone") {
							Debug.Log ("save phone");
							DataManager.instance.saveNumber(item.Value.ToString());
						}
					}
				}
			}
		} else {
			Debug.Log ("ko decode dc");
		}
	}

	public void sendRequesCheckActiveRequire(string versionCode){
		// set post data
		Debug.Log ("sendRequesCheckActiveRequire: versionCode: " + versionCode);
		
		WWWForm form = new WWWForm ();
		form.AddField ("version", versionCode);
		
		WWW www = new WWW (ACTIVE_REQUIRE, form);
		StartCoroutine (WaitForRequest (www, type.activeRequire));

	}

	/// <summary>
	/// Posts the device id as mac_id; a network failure here is the only case that arms a retry in
	/// Onclick.
	/// </summary>
	public void sendReQuestCheckActiveMacID(string imei)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("mac_id", imei);

		WWW www = new WWW (CHECK_ACTIVED_URL, form);
		StartCoroutine (WaitForRequest (www, type.checkActive));
	}

	/// <summary>
	/// Posts the device id and activation code; a successful reply whose data carries
	/// code_active_id gets it saved.
	/// </summary>
	public void sendRequestActiveApp(string imei, string code)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("mac_id", imei);
		form.AddField ("code", code);

		WWW www = new WWW (ACTIVE_URL, form);
		StartCoroutine (WaitForRequest (www, type.active));
	}

	public void sendInfo(string imei, string active_code, string email, string phone)
	{

		WWWForm form = new WWWForm ();
		form.AddField ("mac_id", imei);
		form.AddField ("code_active_id", active_code);
		form.AddField ("email", email);
		form.AddField ("phone", phone);

		WWW www = new WWW (UPDATE_INFO_URL, form);
		StartCoroutine (WaitForRequest (www, type.updateInfo));
	}

	public void sendRequestDeactivate(string imei, string active_code)
	{

		WWWForm form = new WWWForm ();
		form.AddField ("mac_id", imei);
		form.AddField ("code_active_id", active_code);

		WWW www = new WWW (DEACTIVATE_URL, form);
		StartCoroutine (WaitForRequest (www, type.deactive));
	}


}
