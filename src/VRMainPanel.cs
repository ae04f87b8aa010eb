/*
 * Builds the VR panel on top of MainPanel's Init. It finds the exit and back-to-full buttons and
 * binds every control to both gaze and normal input through BindUITask, including ten sound blocks
 * and fifteen time blocks. Each bound routine sets shared VRApp state, soundNumber or sliderVal,
 * and then yields into a base routine. Two coroutines start with argument 5, and a per-frame
 * subscription held in disposables re-enables the VR canvases on a tap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using UniRx;

/// <summary>
/// VR-mode panel: every control runs its task after a one-second gaze or at once on the VR trigger.
/// </summary>
public class VRMainPanel : MainPanel {
    protected Button btnExit;
    protected Button btnVRToFull;

    protected override void Init() {
        // This runs before the bindings below, which use the inherited buttons, block arrays and
        // vrTitle.
        base.Init();

        btnExit = transform.Find("btnExit").gameObject.GetComponent<Button>();
        btnVRToFull = transform.Find("btnVRToFull").gameObject.GetComponent<Button>();

        BindUITask(btnPlayOrPause, PlayOrPauseVideo());
        BindUITask(btnPrev, ChangeVideo(true));
        BindUITask(btnNext, ChangeVideo(false));
        BindUITask(btnSound, Sound());
        // soundBlock needs at least 10 entries and timeBlock at least 15, or the indexing fails.
        for (int i = 0; i < 10; i++) {
            // Each call creates its own iterator with i passed by value, so block 3 always sets
            // soundNumber 3. The body runs only when the iterator is stepped.
            BindUITask(soundBlock[i], SetSoundBlock(i));
        }
        for (int i = 0; i < 15; i++) {
            BindUITask(timeBlock[i], SeekTimeBlock(i));
        }
        BindUITask(btnExit, Exit());
        BindUITask(btnVRToFull, IosVRToFull());

        StartCoroutine(checkVrMain(5));
        StartCoroutine(VRTitle(5));

        // In VR mode a tap brings back the panels that the timers hid.
        Observable.EveryUpdate().Subscribe(_ => {
            // Outside VR mode taps are ignored here.
            if (Singleton<GazeService>.Instance.VRMode && Input.GetMouseButtonDown(0)) {
                Singleton<VRApp>.Instance.vrMainPanel.GetComponent<Canvas>().enabled = true;
                Singleton<VRApp>.Instance.systemPanel.GetComponent<Canvas>().enabled = true;
                Singleton<VRApp>.Instance.VRPlayerTitle.GetComponent<Canvas>().enabled = true;
            }
        }).AddTo(disposables);
    }

    private void BindUITask(UIBehaviour uiElement, IEnumerator task) {
        // Both bindings receive this same IEnumerator object. An iterator that has run to its end
        // returns false from every later MoveNext.
        BindGazeUITask(uiElement, task);
        BindNormalUITask(uiElement, task);
    }

    // The coming title is shown before the index moves.
    private IEnumerator ChangeVideo(bool previous) {
        ShowTitle(previous);
        yield return previous ? PrevVideo() : NextVideo();
    }

    private IEnumerator SetSoundBlock(int i) {
        Singleton<VRApp>.Instance.soundNumber = i;
        yield return SetSoundVolume();
    }

    private IEnumerator SeekTimeBlock(int i) {
        // The arithmetic is integer until it is stored, so i = 1 gives 6, i = 7 gives 46 and i =
        // 14 gives 93, never 100.
        Singleton<VRApp>.Instance.sliderVal = i * 100 / 15;
        yield return SeekVideo();
    }

    protected override void ShowTitle(bool previous) {
        // Before a play list is set, videoSource is null and this throws.
        vrTitle.text = Singleton<PlayService>.Instance.videoSource[TitleIndex(previous)]["title"].ToString();
        Singleton<VRApp>.Instance.VRPlayerTitle.GetComponent<Canvas>().enabled = true;
    }

    // Sound blocks up to soundNumber are red, the rest white.
    public static void SetSoundVolumesColor() {
        GameObject[] blocks = Singleton<VRApp>.Instance.soundBlockObj;
        for (int i = 0; i < blocks.Length; i++) {
            // The comparison is inclusive: soundNumber 3 colours blocks 0 to 3 red, and
            // soundNumber 0 still colours block 0 red.
            blocks[i].GetComponent<Image>().color = i <= Singleton<VRApp>.Instance.soundNumber ? Color.red : Color.white;
        }
    }
}
