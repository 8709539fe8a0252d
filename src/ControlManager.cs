/*
 * Holds one static flag, shared by all callers, that records whether a first track has happened;
 * the static setters and getter are the only access to it.
 */
using UnityEngine;

public class ControlManager
{
    private static bool isFirstTrack = false;
    // Use this for initialization
    private void Start()
    {
        isFirstTrack = false;
        Debug.Log("DA LOAD DC");
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public static void setFirstTrackFalse()
    {
        isFirstTrack = false;
    }

    public static void setFirstTrack()
    {
        isFirstTrack = true;
    }

    public static bool getFirstTrack()
    {
        return isFirstTrack;
    }
}
