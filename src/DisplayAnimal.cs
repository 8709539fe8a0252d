/*
 * Shows one downloaded 3D animal model and keeps it spinning. Start picks the card id, looks it up
 * in Global's URL list to get the bundle url, display name and version, and sets the model's
 * position. Show then runs a coroutine that downloads and loads the bundle through AssetBundleObj,
 * builds its first asset as a child of this object and starts its animation after the frame ends.
 * Hide and ClickAnimal act on that built instance, so they depend on the load having finished.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;

public class DisplayAnimal : MonoBehaviour {

	private GameObject mBundleInstance; // 3d model
	private bool isUpdate = false;

	private string linkBundle = "http://bundles.example/bundle/android/";
	private int Version = 1;
	// list animals 
	public int cardAnimalId ; // id cua animals

	public GameObject[] listAnimal;


	void Start () {
		if (Global.CardID != -1) {
			cardAnimalId = Global.CardID;
		}
		// The card id is appended to the default base url; a matching entry below replaces it
		// entirely, otherwise this built url is kept with version 1.
		linkBundle = linkBundle + cardAnimalId;
		foreach (Global.linkThu v in Global.listUrlCardAndroid)
		{
			Debug.Log ("id:" + cardAnimalId + "--- idLT" + v.id.ToString ());
			if(v.id == cardAnimalId)
			{
				linkBundle = v.url;
				// This sets the GameObject's own name, upper-cased from the matching entry.
				name = v.name.ToUpper();
				Version = v.version;
				Debug.Log ("link:" + linkBundle + "--- version"  + Version);	

				// set lại vị trí của animal (tùy theo tường hợp)

				switch (cardAnimalId) {
				case 26:
					transform.localPosition = new Vector3 (0f, -0.3f, -8.7f);
					break;
				case 27:
					transform.localPosition = new Vector3 (0f, -0.3f, -8.7f);
					break;
				default:
					transform.localPosition = new Vector3 (0f, -0f, -8.7f);
					break;
				}

				// Stops at the first entry whose id matches, so any later entry with the same id
				// is ignored.
				break;
			}
		}


		Show ();
	}

	void Update () {
		// rotate animals
		transform.Rotate(Vector3.up, Time.deltaTime*10);
	}

	public void Show()
	{
		StartCoroutine(loadModel3());
	}	
		
	IEnumerator loadModel3(){
		// The download step only runs before a model has been built; later Show calls go straight
		// to loading by the same cache key.
		if (mBundleInstance == null) {
			yield return StartCoroutine (AssetBundleObj.DownLoadZip (linkBundle, cardAnimalId + "cache", isUpdate));
		}
		yield return StartCoroutine (AssetBundleObj.LoadZip (linkBundle, cardAnimalId + "cache",Version));
		AssetBundle bundle = AssetBundleObj.getAssetBundle (linkBundle,Version);
		if (bundle != null) {
			loadModel2 (bundle);
		} else {
			Debug.Log("Chua co Asset");
			yield return null;
		}
	}

    void loadModel2( AssetBundle bundle )
    {
		// load asset
		UnityEngine.Object asset = bundle.LoadAllAssets () [0];
		mBundleInstance = (GameObject)Instantiate(asset);
		mBundleInstance.transform.localRotation = new Quaternion(mBundleInstance.transform.localRotation.x, 90, mBundleInstance.transform.localRotation.z, mBundleInstance.transform.localRotation.w);
		mBundleInstance.SetActive (true);
		if (mBundleInstance.GetComponent<BoxCollider> ()) {
			mBundleInstance.GetComponent<BoxCollider> ().enabled = false;
		} 
		mBundleInstance.transform.SetParent (transform, false);
		mBundleInstance.SetActive (true);

		// The animation is started at the end of the frame, after the new child has been parented
		// and activated.
		StartCoroutine (waitPlayAnimation ());
        // unload
        AssetBundleObj.Unload(linkBundle, 1, false);
    }

	public void Hide()
	{
		mBundleInstance.SetActive (false);
	}

	public void ClickAnimal()
	{
		mBundleInstance.GetComponent<ModelDetect> ().PlaySoundAnimal ();
	}

	IEnumerator waitPlayAnimation()
	{
		yield return new WaitForEndOfFrame ();
		mBundleInstance.GetComponent<ModelDetect>().PlayAnimationAnimal ();
	}
}
