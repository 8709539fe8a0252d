/*
 * Reusable dialog with a title, a message and either one OK button or an OK and Cancel pair.
 * CreatePopup fills the texts, replaces button listeners and activates the object; each button
 * closes it by deactivating, which triggers OnDisable and the exit callback set through
 * SetOnExitCallback. That callback stays set until replaced, so it also runs on every later close.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupBox : MonoBehaviour {

	public Text Title;
	public Text Content;
	public Text BtnOkTxt;
    public Button BtnOK;
	public Button BtnOk2;
	public Text BtnOk2Txt;
	public Button BtnCancel;
	public Text BtnCancelTxt;


	public delegate void WhateverType();
	protected WhateverType callbackFct;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetOnExitCallback(WhateverType mycallback)
	{
		callbackFct = mycallback;
	}

    /// <summary>
    /// Runs whenever the popup is deactivated, whether by a button or by a parent being disabled.
    /// </summary>
    void OnDisable()
    {
		if (callbackFct != null) {
			callbackFct ();
		}
    }

	void checkType(int type)
	{
		// Type 0 shows BtnOK alone; type 1 shows BtnOk2 with Cancel; any other value leaves the
		// buttons as they were.
		if (type == 0) { // one button
			BtnOK.gameObject.SetActive (true);
			BtnOk2.gameObject.SetActive (false);
			BtnCancel.gameObject.SetActive (false);
		} else if (type == 1) { // 2 button
			BtnOK.gameObject.SetActive (false);
			BtnOk2.gameObject.SetActive (true);
			BtnCancel.gameObject.SetActive (true);
		} 
	}

	public void CreatePopup(string content, string title = "Popup", int type = 0, string txtOK = "OK", string txtCancel = "Cancel")
	{
		checkType (type);
		Content.text = content;
		if (title != null) {
			Title.text = title;
		}
		if (txtOK != null) {
			BtnOkTxt.text = txtOK;
		}
		// The same OK text goes to both OK buttons, since only one of them is visible for a given
		// type.
		if (txtOK != null) {
			BtnOk2Txt.text = txtOK;
		}
		if (txtCancel != null) {
			BtnCancelTxt.text = txtCancel;
		}
		gameObject.SetActive (true);
		// Old listeners are cleared so a previous popup's action cannot fire again; BtnOK is then
		// set to only close the popup.
		BtnOk2.onClick.RemoveAllListeners ();
		BtnOK.onClick.RemoveAllListeners ();
        BtnOK.onClick.AddListener(() =>
			{
				gameObject.SetActive (false);
			});
    }

	public void CreatePopup(string content, WhateverType mycallback, string title = "Popup", int type = 0, string txtOK = "OK", string txtCancel = "Cancel")
	{
        checkType(type);
		Content.text = content;

		// The action goes on whichever OK button the type shows and runs before deactivation, so
		// the exit callback fires after it.
		if (type == 0) {
            BtnOK.onClick.RemoveAllListeners();
            BtnOK.onClick.AddListener(() =>
				{
					mycallback ();
					gameObject.SetActive (false);
				});
		} else if (type == 1) {
			BtnOk2.onClick.RemoveAllListeners ();
			BtnOk2.onClick.AddListener(() =>
				{
					mycallback ();
					gameObject.SetActive (false);
				});
		}
		if (title != null) {
			Title.text = title;
		}
		if (txtOK != null) {
			BtnOkTxt.text = txtOK;
		}
		if (txtOK != null) {
			BtnOk2Txt.text = txtOK;
		}
		if (txtCancel != null) {
			BtnCancelTxt.text = txtCancel;
		}
		gameObject.SetActive (true);
    }

	public void SetCancelCallback(WhateverType callback)
	{
		// Replacing the listener keeps a single cancel action, which runs before the popup closes.
		BtnCancel.onClick.RemoveAllListeners ();
		BtnCancel.onClick.AddListener(() =>
			{
				callback();
				gameObject.SetActive(false);
			});
	}

	void nothingCallback()
	{
	}
}
