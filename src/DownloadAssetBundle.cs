/*
 * Attaches to an image target; the first time it is seen, downloads and loads an asset bundle,
 * instantiates its first asset as a child model and hands it to ControlTarget. Start picks the
 * bundle URL, name and version and registers for tracking events, which route to OnTrackingFound
 * or OnTrackingLost. Later sightings reactivate the same model; losses hide it and restore its
 * scale. mLoading keeps one load in flight.
 */
using System;
using System.Collections;
using Vuforia;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DownloadAssetBundle : MonoBehaviour, ITrackableEventHandler
{
    public string linkBundle = "http://appstore.example/junior/bundle/android/";

    private TrackableBehaviour mTrackableBehaviour;
    private GameObject mBundleInstance = null;

    private bool mAttached = false;
    private bool mLoading = false;

    public string id = "7_2";

    private AssetBundle _bundleAllModel = null;
    public bool isBeingTracked = false;
    public ShowEffect showeffect;
    private Text nameAnimal;
    private string name;
    public int Version = 1;
    public bool isUpdate = false;
    public Vector3 normalScale;
    public LoadingScript loading;

    // Use this for initialization
    void Start()
    {

        // The default URL is the base plus id; it is replaced below when a matching card entry
        // exists.
        linkBundle = linkBundle + id;
        
        foreach (var lt in Global.listUrlCardAndroid)
        {
            Debug.Log("id:" +id + "--- idLT" + lt.id);
            // Ids are compared as strings and the first match wins; its name is upper-cased for
            // display.
            if (lt.id.ToString() == id)
            {
                linkBundle = lt.url;
                name = lt.name.ToUpper();
                Version = lt.version;
                Debug.Log("link:" + linkBundle + "--- version" + Version);
                            
                break;
            }
            
        }


        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
        showeffect = GameObject.FindGameObjectWithTag("effect").GetComponent<ShowEffect>();

        nameAnimal = GameObject.FindGameObjectWithTag("nameAnimal").GetComponent<Text>();


    }

    // Update is called once per frame
    void Update()
    {
    }

    private IEnumerator DownLoadModel()
    {
        loading.AddCount();
        yield return StartCoroutine(AssetBundleObj.DownLoadZip(linkBundle, id + "cache", isUpdate));
        loading.MinusCount();
        print("down xong");
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        // Detected, tracked and extended tracked all count as found; every other status counts as
        // lost.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }

    private void OnTrackingFound()
    {
        isBeingTracked = true;
        Debug.Log("OnTrackingFound");
        
        // id must parse as an integer here, since int.Parse throws on any other text.
        Global.CardID = int.Parse(this.GetComponent<DownloadAssetBundle>().id);

        if (!mAttached && mBundleInstance == null)
        {
            // mLoading stops repeated found events during a download from starting a second load.
            if (!mLoading)
                StartCoroutine(loadModel3());
        }
        else
        {
            if (!mBundleInstance.activeSelf)
            {
                mBundleInstance.SetActive(true);
                mBundleInstance.transform.localScale = normalScale;
                Debug.Log(normalScale.x + " : ssss");
            }
            ControlTarget.Target = mBundleInstance;
            ControlTarget.PlaySound();
            showeffect.Show();
        }


        nameAnimal.text = name;
    }

    private void OnTrackingLost()
    {
        isBeingTracked = false;
        if (mBundleInstance != null)
        {
            if (mBundleInstance.activeSelf)
            {
                mBundleInstance.SetActive(false);
            }
            // Returning to normalScale and clearing the zoom counters lets the next sighting start
            // unzoomed.
            mBundleInstance.transform.localScale = normalScale;
            ControlTarget.ResetSize();
        }
    }

    private IEnumerator loadModel3()
    {
        mLoading = true;
        yield return StartCoroutine(DownLoadModel());

        yield return StartCoroutine(AssetBundleObj.LoadZip(linkBundle, id + "cache", Version));
        AssetBundle bundle = AssetBundleObj.getAssetBundle(linkBundle, Version);
        // mLoading is cleared before the null check, so after a failed load the next found event
        // tries again.
        mLoading = false;

        if (bundle !=null)
        {
            loadModel2(bundle);
        }else
        {            
            Debug.Log("Chua co Asset");
        yield return null;
        }
    }

    private void loadModel2(AssetBundle bundle)
    {
        var asset = bundle.LoadAllAssets()[0];

        mBundleInstance = (GameObject)Instantiate(asset);
        normalScale = mBundleInstance.transform.localScale;
        Debug.Log(normalScale.x);
        mBundleInstance.SetActive(true);
        // Passing false keeps the model's local transform relative to the target instead of
        // preserving its world position.
        mBundleInstance.transform.SetParent(transform, false);
        ControlTarget.Target = mBundleInstance;
        ControlTarget.PlaySound();
        showeffect.Show();
        // Tracking may have been lost while loading, so the model stays visible only if the target
        // is still tracked.
        if (isBeingTracked)
        {
            mBundleInstance.SetActive(true);
            Debug.Log(normalScale.x + "fu");
            mBundleInstance.transform.localScale = normalScale;
            ControlTarget.PlaySound();
            showeffect.Show();
        }
        else
        {
            Debug.Log("load xong roi nhung ko track nua");
            mBundleInstance.SetActive(false);
        }

        mAttached = true;
        AssetBundleObj.Unload(linkBundle, 1, false);
    }
}
