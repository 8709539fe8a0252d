using UnityEngine;

public class ControlManager
{
    private static bool isfistTrack = false;
    // Use this for initialization
    private void Start()
    {
        isfistTrack = false;
        Debug.Log("DA LOAD DC");
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public static void setFistTrackFalse()
    {
        isfistTrack = false;
    }

    public static void setFistTrack()
    {
        isfistTrack = true;
    }

    public static bool getFistTrack()
    {
        return isfistTrack;
    }
}
