using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gaze state of the panel player: VR mode, the GVR head objects, and the dwell bar that fills over
/// one second, as in the gaze player.
/// </summary>
public class GazeService {
    private const float gazeTime = 1f;

    public bool VRMode;
    public GameObject gvrHead;
    public Camera gvrCameraSD;
    public MeshRenderer gvrReticleMR;
    private Image bar;
    private float currentTime;

    public void Init() {
        gvrHead = GameObject.Find("/GvrHead");
        gvrCameraSD = GameObject.Find("/GvrHead/Camera").GetComponent<Camera>();
        gvrReticleMR = GameObject.Find("/GvrHead/Camera/GvrReticle").GetComponent<MeshRenderer>();
        bar = GameObject.Find("/Bar/Image-bar").GetComponent<Image>();
    }

    // Puts the empty bar on the gazed element.
    public void StartGaze(Vector3 position, Quaternion rotation) {
        bar.transform.position = position;
        bar.transform.rotation = rotation;
        EndGaze();
    }

    // Called once a frame: true when the dwell is full, and the fill starts again.
    public bool UpdateGazeProgress() {
        currentTime += Time.deltaTime;
        bar.fillAmount = currentTime / gazeTime;
        if (currentTime < gazeTime) {
            return false;
        }
        EndGaze();
        return true;
    }

    public void EndGaze() {
        currentTime = 0;
        bar.fillAmount = 0;
    }
}
