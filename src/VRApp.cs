using UnityEngine;

/// <summary>
/// The panel player's scene objects and shared state, and the switch between normal and VR mode.
/// </summary>
public class VRApp {
    public GameObject vrMainPanel;
    public GameObject normalMainPanel;
    public GameObject VRPlayerTitle;
    public GameObject SoundGroup;
    public GameObject TimeBlockGroup;
    public GameObject systemPanel;
    public GameObject prompt;
    public Sprite playImage;
    public Sprite pauseImage;
    public GameObject[] soundBlockObj;
    public GameObject[] timeBlockObj;
    // the 0-based volume block gazed at
    public int soundNumber;
    // the percent of the time block gazed at
    public float sliderVal;
    public bool watchFlag;

    public void Init() {
        vrMainPanel = GameObject.Find("vrMainPanel");
        normalMainPanel = GameObject.Find("normalMainPanel");
        VRPlayerTitle = GameObject.Find("VRPlayerTitle");
        SoundGroup = GameObject.Find("SoundGroup");
        TimeBlockGroup = GameObject.Find("TimeBlockGroup");
        systemPanel = GameObject.Find("systemPanel");
        prompt = GameObject.Find("prompt");
        playImage = Resources.Load<Sprite>("play");
        pauseImage = Resources.Load<Sprite>("pause");

        Singleton<GazeService>.Instance.Init();
        Singleton<PlayService>.Instance.Init();
        prompt.GetComponent<Canvas>().enabled = false;
        SwitchVRMode(false);
    }

    public void SwitchVRMode(bool vr) {
        Singleton<GazeService>.Instance.VRMode = vr;
        GameObject.Find("/GvrViewerMain").GetComponent<GvrViewer>().VRModeEnabled = vr;
        vrMainPanel.GetComponent<Canvas>().enabled = vr;
        VRPlayerTitle.GetComponent<Canvas>().enabled = vr;
        normalMainPanel.GetComponent<Canvas>().enabled = !vr;
    }

    public bool IsVRMode() {
        return Singleton<GazeService>.Instance.VRMode;
    }

    // The exit goes to the host activity's back handling.
    public void Exit() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("onBackPressed");
    }
}
