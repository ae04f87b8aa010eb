using UnityEngine;

/// <summary>
/// The panel player's start, and the receiver of the host's play list.
/// </summary>
public class AppMain : MonoBehaviour {
    void Awake() {
        Singleton<VRApp>.Instance.Init();
    }

    public void SetPlayLists(string json) {
        Singleton<PlayService>.Instance.SetPlayLists(json);
    }
}
