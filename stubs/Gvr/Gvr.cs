// A plain stand-in for the Google VR SDK: the viewer's VR rendering switch and the gaze input module.
using UnityEngine;

public class GvrViewer : MonoBehaviour {
    public bool VRModeEnabled = true;

    public override string ToString() {
        return "GvrViewer VRModeEnabled " + VRModeEnabled;
    }
}

public class GazeInputModule : Behaviour {}
