/*
 * Gives UI buttons control over the model held in the static Target: bounded zoom steps, sound
 * playback, a toggle for the zoom panel and a switch to the exercise scene. Target and the zoom
 * counters are static, so every instance and the tracking code share them.
 */
using UnityEngine.UI;
using UnityEngine;

public class ControlTarget : MonoBehaviour
{        
    public static GameObject Target = null;

    public SwitchScene switchScene;
    public GameObject zoomControl;
    public Image btnZoom;
    public Sprite zoomin;
    public Sprite zoomout;
    /// <summary>
    /// The counters move in opposite directions, and 1.25 times 0.8 is 1, so scale stays between
    /// 0.8^3 (0.512) and 1.25^3 (about 1.95) of the starting size: after three ZoomIn calls
    /// _countOut is -3, allowing six ZoomOut calls.
    /// </summary>
    private static int _countIn;
    private static int _countOut;

    public void ZoomIn()
    {
        if (Target && _countIn < 3)
        {
            _countIn++;
            _countOut--;
            Target.transform.localScale = new Vector3(Target.transform.localScale.x * 1.25f, Target.transform.localScale.y * 1.25f, Target.transform.localScale.z * 1.25f);
        }        
    }

    public void ZoomOut()
    {
        if (Target && _countOut < 3)
        {
            _countIn--;
            _countOut++;
            Target.transform.localScale = new Vector3(Target.transform.localScale.x * 0.8f, Target.transform.localScale.y * 0.8f, Target.transform.localScale.z * 0.8f);
        }        
    }

    /// <summary>
    /// Clears only the counters, not the scale; callers restore the scale themselves.
    /// </summary>
    public static void ResetSize()
    {
        if (Target)
        {
            _countIn = 0;
            _countOut = 0;
        }
    }

    public static void PlaySound()
    {
        if (Target)
        {
            Target.GetComponent<ModelDetect>().PlaySound();
        }
    }

    public void Exercise()
    {
        if (Target)
        {
            LoadingCanvas load = GameObject.FindGameObjectWithTag("load").GetComponent<LoadingCanvas>();
            load.Show();
            switchScene.ExerciseScene();
        }
    }
    public void ControlZoom()
    {
        if (zoomControl.activeInHierarchy)
        {
            zoomControl.SetActive(false);
            btnZoom.sprite = zoomin;
        }
        else
        {
            zoomControl.SetActive(true);
            btnZoom.sprite = zoomout;
        }
    }

    // Use this for initialization
    void Start()
    {
        Global.preSceneName = "Main";
    }

    // Update is called once per frame
    void Update()
    {        
    }
}
