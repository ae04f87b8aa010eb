/*
 * Drives a video player's control panels. MainPanel looks up its own controls and shared objects
 * held by VRApp, polls PlayService every frame to refresh the time labels, the progress slider and
 * a seek reference value, and offers one-step coroutines for play/pause, previous/next, seek,
 * volume, exit and the VR toggle. NormalMainPanel is the non-VR panel: it wires pointer events on
 * its buttons and slider, shows or hides its canvas on taps and on a timer, and pauses playback
 * while the slider is dragged. It reaches the Android activity for like and share. Its Init calls
 * base.Init first, so every inherited field is set before any subscription uses it.
 */
using UnityEngine;
using System.Collections;
using RenderHeads.Media.AVProVideo;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;
using UniRx;
using UniRx.Operators;
using UniRx.Triggers;

public abstract class MainPanel : BasePanel {
    // 播放控制
    protected Button btnPlayOrPause;
    protected Button btnPrev;
    protected Button btnNext;
    protected Slider sldPlayProgress;
    protected Text lblCurrentTime;
    protected Text lblTotalTime;
    // 视频信息
    protected Text vrTitle;
    protected Text normalTitle;
    protected Text normalTitleLoading;
    // 声音调节
    protected Button btnSound;

    // 10个格子声音音量块
    protected GameObject[] soundBlockObj = new GameObject[10];
    protected Button[] soundBlock = new Button[10];
    // 15个格子时间块
    protected GameObject[] timeBlockObj = new GameObject[15];
    protected Button[] timeBlock = new Button[15];
    /// <summary>
    /// Playback position as a percent, rewritten every frame; OnVideoSeekSlider seeks only when the
    /// slider value differs from it.
    /// </summary>
    protected float setVideoSeekSliderValue;
    protected bool hl;
    protected Vector3 initPosition;
    protected Image PlayOrPauseImage;

    // Use this for initialization
    protected override void Init() {
        base.Init();

        // Each name must match a direct child of this transform: FindChild then returns null, and
        // .gameObject on null throws a NullReferenceException during Init.
        btnPlayOrPause = transform.FindChild("btnPlayOrPause").gameObject.GetComponent<Button>();
        btnPrev = transform.FindChild("btnPrev").gameObject.GetComponent<Button>();
        btnNext = transform.FindChild("btnNext").gameObject.GetComponent<Button>();
        sldPlayProgress = transform.FindChild("sldPlayProgress").gameObject.GetComponent<Slider>();
        lblCurrentTime = transform.FindChild("lblCurrentTime").gameObject.GetComponent<Text>();
        lblTotalTime = transform.FindChild("lblTotalTime").gameObject.GetComponent<Text>();

        // Same child as btnPlayOrPause; PlayOrPauseUI swaps the sprite on this Image.
        PlayOrPauseImage = transform.FindChild("btnPlayOrPause").gameObject.GetComponent<Image>();

        // These come from VRApp's shared panels rather than from this transform, so they refer to
        // the same objects whichever panel runs Init.
        btnSound = Singleton<VRApp>.Instance.vrMainPanel.transform.FindChild("btnSound").gameObject.GetComponent<Button>();
        vrTitle = Singleton<VRApp>.Instance.VRPlayerTitle.transform.Find("Title").gameObject.GetComponent<Text>();
        normalTitle = Singleton<VRApp>.Instance.normalMainPanel.transform.Find("textTitle").gameObject.GetComponent<Text>();
        normalTitleLoading = Singleton<VRApp>.Instance.normalMainPanel.transform.Find("textLoading").gameObject.GetComponent<Text>();

        for (int i = 0; i < 10; i++) {
            soundBlockObj[i] = Singleton<VRApp>.Instance.SoundGroup.transform.Find("s_" + i).gameObject;
            soundBlock[i] = soundBlockObj[i].GetComponent<Button>();
        }
        Singleton<VRApp>.Instance.soundBlockObj = soundBlockObj;

        for (int i = 0; i < 15; i++) {
            timeBlockObj[i] = Singleton<VRApp>.Instance.TimeBlockGroup.transform.Find("tb_" + i).gameObject;
            timeBlock[i] = timeBlockObj[i].GetComponent<Button>();
        }
        Singleton<VRApp>.Instance.timeBlockObj = timeBlockObj;

        // 监听视频播放事件
        Singleton<PlayService>.Instance.RegisterEventCallback((MediaPlayerEvent.EventType type) => {
            switch (type) {
                case MediaPlayerEvent.EventType.ReadyToPlay:
                    // 读取要播放的视频
                    break;
                case MediaPlayerEvent.EventType.Started:
                    //开始播放视频
                    break;
                case MediaPlayerEvent.EventType.FirstFrameReady:
                    //缓存第一帧
                    break;
                case MediaPlayerEvent.EventType.MetaDataReady:
                    break;
                case MediaPlayerEvent.EventType.FinishedPlaying:
                    // 视频结束
                    break;
                case MediaPlayerEvent.EventType.Closing:
                    // 关闭上一个视频
                    break;
                case MediaPlayerEvent.EventType.Error:
                    // 异常
                    break;
            }
        });

        // 定时更新文字显示
        Observable.EveryUpdate().Subscribe(_ => {
            if (Singleton<PlayService>.Instance.IsVideoPlaying()) {
                lblCurrentTime.text = FormatTime.ToString(Singleton<PlayService>.Instance.GetCurrentTimeMs());
                lblTotalTime.text = FormatTime.ToString(Singleton<PlayService>.Instance.GetDurationMs());
                sldPlayProgress.value = VRMath.FloatToPercent(
                    Singleton<PlayService>.Instance.GetDurationMs(),
                    Singleton<PlayService>.Instance.GetCurrentTimeMs()
                );
            }
            //Update seek bar
            if (Singleton<PlayService>.Instance.mediaPlayer && Singleton<PlayService>.Instance.mediaPlayer.Info != null &&
                Singleton<PlayService>.Instance.GetDurationMs() > 0f) {

                float time = Singleton<PlayService>.Instance.GetCurrentTimeMs();
                // A percent, as the slider holds 0..100; at 30 s of a 60 s clip it is 50.
                float position = time / Singleton<PlayService>.Instance.GetDurationMs();
                setVideoSeekSliderValue = position * 100;
            }
            // Network state is also checked each frame; see checkNetwork.
            checkNetwork();
        }).AddTo(disposables);

    }

    protected override void Uninit() {
        base.Uninit();
    }


    /// <summary>
    /// Every control coroutine does its work before its single yield, so it can be handed straight
    /// to Task.Get or bound as a UI task.
    /// </summary>
    protected IEnumerator PlayOrPauseVideo() {
        if (Singleton<PlayService>.Instance.IsVideoPlaying()) {
            Singleton<PlayService>.Instance.PauseVideo();
        } else {
            Singleton<PlayService>.Instance.PlayVideo();
        }
        yield return null;
    }

    protected IEnumerator NextVideo() {
        Singleton<PlayService>.Instance.NextVideo();
        yield return null;
    }

    protected IEnumerator PrevVideo() {
        Singleton<PlayService>.Instance.PrevVideo();
        yield return null;
    }

    protected IEnumerator SeekVideo() {
        // Seeks to VRApp.sliderVal, which this class never writes.
        Singleton<PlayService>.Instance.SeekVideo(Singleton<VRApp>.Instance.sliderVal);
        yield return null;
    }

    protected IEnumerator Sound() {
        Singleton<PlayService>.Instance.SoundActive(Singleton<VRApp>.Instance.SoundGroup);
        yield return null;
    }

    protected IEnumerator SetSoundVolume() {
        // Passes one more than VRApp.soundNumber, so a soundNumber of 0 gives 1 and 9 gives 10;
        // the block colours are then refreshed.
        Singleton<PlayService>.Instance.SetSoundVolume(Singleton<VRApp>.Instance.soundNumber + 1);
        VRMainPanel.SetSoundVolumesColor();
        yield return null;
    }

    protected IEnumerator Exit() {
        Singleton<VRApp>.Instance.Exit();
        yield return null;
    }

    protected IEnumerator IosVRToFull() {
        // Passes the negation of the current mode, so each call flips between VR and full-screen.
        Singleton<VRApp>.Instance.SwitchVRMode(!Singleton<VRApp>.Instance.IsVRMode());
        yield return null;
    }

    /// <summary>
    /// Loops forever. Every t seconds it tries to hide the VR main panel. Once that canvas is off,
    /// it waits another t and tries the system panel. With t = 3, the main panel can go at 3 s and
    /// the system panel at 6 s.
    /// </summary>
    protected IEnumerator checkVrMain(float t) {
        while (true) {
            yield return new WaitForSeconds(t);
            VRMain();
            if (!Singleton<VRApp>.Instance.vrMainPanel.gameObject.GetComponent<Canvas>().enabled) {
                yield return new WaitForSeconds(t);
                VRsystemPanel();
            }
        }
    }

    protected void VRMain() {
        if (Singleton<GazeService>.Instance.VRMode) {
            // Hides only in VR mode, and only when the pointer is over no UI object, so a panel
            // being looked at stays up.
            if (!EventSystem.current.IsPointerOverGameObject() && Singleton<VRApp>.Instance.vrMainPanel.gameObject.GetComponent<Canvas>().enabled) {
                Singleton<VRApp>.Instance.vrMainPanel.gameObject.GetComponent<Canvas>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Returns the index before the current one when previous is true, else the one after, clamped to the
    /// list bounds; with an index of 0, true still gives 0.
    /// </summary>
    protected int TitleIndex(bool previous) {
        int nowIndex = Singleton<PlayService>.Instance.videoSourceIndex;
        int listSize = Singleton<PlayService>.Instance.videoSource.Count;
        if (previous) {
            if (nowIndex > 0) {
                nowIndex--;
            }
        } else {
            // listSize - 1 is the last index: with 5 sources at index 4, 4 < 4 fails and 4 is
            // returned. With an empty list the test is 0 < -1, which is also false.
            if (nowIndex < listSize - 1) {
                nowIndex++;
            }
        }
        return nowIndex;

    }

    protected void VRsystemPanel() {
        if (Singleton<GazeService>.Instance.VRMode) {
            // The system panel closes only after the VR main panel's canvas is already off,
            // keeping the hide order main first, then system.
            if (!EventSystem.current.IsPointerOverGameObject() && Singleton<VRApp>.Instance.systemPanel.gameObject.GetComponent<Canvas>().enabled && !Singleton<VRApp>.Instance.vrMainPanel.gameObject.GetComponent<Canvas>().enabled) {
                Singleton<VRApp>.Instance.systemPanel.gameObject.GetComponent<Canvas>().enabled = false;
            }
        }
    }

    protected void checkNetwork() {
        // Writes the loading label only outside VR mode: the warning while the network is
        // unreachable, and an empty string otherwise. In VR mode the label is left as it was.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            if (!Singleton<GazeService>.Instance.VRMode) {
                normalTitleLoading.text = "请检查网络!";
            }
        } else {
            if (!Singleton<GazeService>.Instance.VRMode) {
                normalTitleLoading.text = string.Empty;
            }
        }
    }
    protected IEnumerator VRTitle(float t) {
        while (true) {
            // In VR mode it hides the title every t seconds. Otherwise it yields one frame, so the
            // loop keeps polling the mode without blocking.
            if (Singleton<GazeService>.Instance.VRMode) {
                yield return new WaitForSeconds(t);

                if (Singleton<VRApp>.Instance.VRPlayerTitle.gameObject.GetComponent<Canvas>().enabled) {
                    Singleton<VRApp>.Instance.VRPlayerTitle.gameObject.GetComponent<Canvas>().enabled = false;
                }
            } else {
                yield return null;
            }
        }
    }
    protected void PlayOrPauseUI() {
        // Reads the playing state when called and shows playImage while playing, pauseImage
        // otherwise.
        if (Singleton<PlayService>.Instance.IsVideoPlaying()) {
            PlayOrPauseImage.sprite = Singleton<VRApp>.Instance.playImage;
        } else {
            PlayOrPauseImage.sprite = Singleton<VRApp>.Instance.pauseImage;
        }

    }

    /// <summary>
    /// Receives the same previous flag that TitleIndex takes.
    /// </summary>
    protected abstract void ShowTitle(bool previous);
}


public class NormalMainPanel : MainPanel {
    protected Button btnExit;
    protected Button btnFullToVR;
    // 喜爱视频
    protected Button btnLike;
    protected Button btnShare;

    protected bool likeFlag = true;
    protected bool shareFlag = true;
    protected Image PlayOrPauseImages;
    protected GameObject btnFullToVRObj;
    protected GameObject dragWatchObj;
    protected Button textTitle;
    /// <summary>
    /// True only between a slider press and its release, and only when the video was playing at the
    /// press; it gates the seeks fired by value changes.
    /// </summary>
    protected bool wasPlayingOnScrub = false;
    protected Image btnLikeImage;
    protected Image btnShareImage;


    protected override void Init() {
        base.Init();

        btnExit = transform.Find("btnExit").gameObject.GetComponent<Button>();
        textTitle = transform.Find("textTitle").gameObject.GetComponent<Button>();
        btnFullToVR = transform.Find("btnFullToVR").gameObject.GetComponent<Button>();

        btnLike = transform.Find("btnLike").gameObject.GetComponent<Button>();
        btnLikeImage = transform.Find("btnLike").gameObject.GetComponent<Image>();
        btnShare = transform.Find("btnShare").gameObject.GetComponent<Button>();
        btnShareImage = transform.Find("btnShare").gameObject.GetComponent<Image>();

        btnFullToVRObj = transform.Find("btnFullToVR").gameObject;
        dragWatchObj = transform.Find("dragWatch").gameObject;


        PlayOrPauseImages = Singleton<VRApp>.Instance.vrMainPanel.transform.Find("btnPlayOrPause").gameObject.GetComponent<Image>();

        // Both hints start hidden. A gyroscope shows the VR button; without one, the drag hint is
        // shown, the head and camera objects are enabled, and the reticle is given alpha 0.
        btnFullToVRObj.SetActive(false);
        dragWatchObj.SetActive(false);
        if (SystemInfo.supportsGyroscope) {
            btnFullToVRObj.SetActive(true);
        } else {
            dragWatchObj.SetActive(true);
            Singleton<GazeService>.Instance.gvrHead.gameObject.SetActive(true);
            Color reticleColor = Color.red;
            Singleton<GazeService>.Instance.gvrCameraSD.enabled = true;
            reticleColor.a = 0;
            Singleton<GazeService>.Instance.gvrReticleMR.material.color = reticleColor;
        }

        // Started by name, so the strings must match the method names exactly. CheckDragWatch
        // hides the drag hint once after 3 s; hideNormal keeps running.
        StartCoroutine("CheckDragWatch");
        StartCoroutine("hideNormal");

        #region UI_TASK



        // Press pauses and seeks, value changes seek while the scrub flag is set, and release
        // resumes; the three handlers share wasPlayingOnScrub.
        sldPlayProgress.OnPointerDownAsObservable().Subscribe(x => {
            OnVideoSliderDown();
        }).AddTo(disposables);
        sldPlayProgress.OnPointerUpAsObservable().Subscribe(x => {
            OnVideoSliderUp();
        }).AddTo(disposables);
        sldPlayProgress.OnValueChangedAsObservable().Subscribe(x => {
            if (wasPlayingOnScrub) {
                OnVideoSeekSlider();
            }
        }).AddTo(disposables);

        btnFullToVR.OnPointerClickAsObservable().Subscribe(x => {
            // Starts Prompt with a 3-second display before switching to VR mode.
            StartCoroutine("Prompt", 3f);
        }).AddTo(disposables);

        btnExit.OnPointerClickAsObservable().Subscribe(x => {
            Singleton<VRApp>.Instance.Exit();
        }).AddTo(disposables);

        textTitle.OnPointerClickAsObservable().Subscribe(x => {
            Singleton<VRApp>.Instance.Exit();
        }).AddTo(disposables);

        btnPlayOrPause.OnPointerClickAsObservable().Subscribe(x => {
            IEnumerator uiTask = PlayOrPauseVideo();
            Task.Get(uiTask);
            PlayOrPauseUI();
        }).AddTo(disposables);

        btnPrev.OnPointerClickAsObservable().Subscribe(x => {
            IEnumerator uiTask = PrevVideo();
            Task.Get(uiTask);
            PlayOrPauseUI();
            // Overrides whatever PlayOrPauseUI just set, so after a skip the button always shows
            // pauseImage.
            PlayOrPauseImage.sprite = Singleton<VRApp>.Instance.pauseImage;
            ShowTitle(true);
        }).AddTo(disposables);

        btnNext.OnPointerClickAsObservable().Subscribe(x => {
            IEnumerator uiTask = NextVideo();
            Task.Get(uiTask);
            PlayOrPauseUI();
            PlayOrPauseImage.sprite = Singleton<VRApp>.Instance.pauseImage;
            ShowTitle(false);
        }).AddTo(disposables);

        btnLike.OnPointerClickAsObservable().Subscribe(x => {
            LikeVideo();

        }).AddTo(disposables);

        btnShare.OnPointerClickAsObservable().Subscribe(x => {
            ShareVideo();
        }).AddTo(disposables);

        // 呼出控制面板或关闭所有面板，当前无锚点则无效
        Observable.EveryUpdate().Subscribe(_ => {
            // Only outside VR mode: a left click that selected no UI element, while the prompt is
            // hidden, flips this panel's canvas on or off.
            if (!Singleton<GazeService>.Instance.VRMode) {
                if (Input.GetMouseButtonDown(0) &&
                    EventSystem.current.currentSelectedGameObject == null &&
                    !Singleton<VRApp>.Instance.prompt.gameObject.GetComponent<Canvas>().enabled) {
                    if (gameObject.GetComponent<Canvas>().enabled) {
                        gameObject.GetComponent<Canvas>().enabled = false;
                    } else {
                        gameObject.GetComponent<Canvas>().enabled = true;
                    }
                }
            }
        }).AddTo(disposables);

        initTitle();

        #endregion UI_TASK
    }

    public void OnVideoSliderDown() {
        if (Singleton<PlayService>.Instance.mediaPlayer) {
            // Records whether playback was running before pausing it, then seeks once at once to
            // the pressed position.
            wasPlayingOnScrub = Singleton<PlayService>.Instance.IsVideoPlaying();
            if (wasPlayingOnScrub) {
                Singleton<PlayService>.Instance.PauseVideo();
            }
            OnVideoSeekSlider();
        }
    }

    public void OnVideoSeekSlider() {
        if (Singleton<PlayService>.Instance.mediaPlayer && sldPlayProgress) {
            if (sldPlayProgress.value != setVideoSeekSliderValue) {
                // The slider value is a percent of the duration in ms: 25 on an 80000 ms video
                // seeks to 20000.
                Singleton<PlayService>.Instance.Seek(sldPlayProgress.value * Singleton<PlayService>.Instance.GetDurationMs() / 100);
            }
        }
    }

    public void OnVideoSliderUp() {
        if (wasPlayingOnScrub) {
            // Resumes only if the press paused a running video, then clears the flag so later
            // value changes no longer seek.
            Singleton<PlayService>.Instance.PlayVideo();
            wasPlayingOnScrub = false;
        }
    }

    protected override void ShowTitle(bool previous) {
        int playIndex = TitleIndex(previous);
        // Shows the "title" entry of the video source at the index TitleIndex picks.
        normalTitle.text = Singleton<PlayService>.Instance.videoSource[playIndex]["title"].ToString();
    }

    protected IEnumerator CheckDragWatch() {
        yield return new WaitForSeconds(3);
        dragWatchObj.SetActive(false);
    }
    protected IEnumerator hideNormal() {
        while (true) {
            yield return new WaitForSeconds(3);
            // Every 3 s, hides this canvas unless the pointer is over a UI object.
            if (gameObject.GetComponent<Canvas>().enabled && !EventSystem.current.IsPointerOverGameObject()) {
                gameObject.GetComponent<Canvas>().enabled = false;
            }
        }
    }
    protected IEnumerator Prompt(float t) {
        // Pauses, shows the prompt for t seconds, closes the prompt and the system panel, enters
        // VR mode, then sets the VR panel's button sprite from the playing state and raises
        // watchFlag.
        Singleton<PlayService>.Instance.PauseVideo();
        Singleton<VRApp>.Instance.prompt.gameObject.GetComponent<Canvas>().enabled = true;
        yield return new WaitForSeconds(t);
        Singleton<VRApp>.Instance.prompt.gameObject.GetComponent<Canvas>().enabled = false;
        Singleton<VRApp>.Instance.systemPanel.gameObject.GetComponent<Canvas>().enabled = false;
        Singleton<VRApp>.Instance.SwitchVRMode(true);
        if (!Singleton<PlayService>.Instance.IsVideoPlaying()) {
            PlayOrPauseImages.sprite = Singleton<VRApp>.Instance.playImage;
        } else {
            PlayOrPauseImages.sprite = Singleton<VRApp>.Instance.pauseImage;
        }
        Singleton<VRApp>.Instance.watchFlag = true;
    }

    public void LikeVideo() {
        //这儿是点赞
        SetPlayIndexToAndroid();
        // Gets the Unity player's current Android activity and calls its collect method with no
        // arguments.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); jo.Call("collect");
    }
    public void LikeImageColorRed() {
        btnLikeImage.color = Color.red;
    }
    public void LikeImageColorGray() {
        // Resets the like icon tint to white.
        btnLikeImage.color = Color.white;
    }
    public void ShareVideo() {
        //这儿是分享
        SetPlayIndexToAndroid();
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); jo.Call("share");
    }
    public void SetPlayIndexToAndroid() {
        int index = Singleton<PlayService>.Instance.videoSourceIndex;
        // Reads the "url" entry of the source at the current videoSourceIndex and passes it to the
        // activity's setPlayIndex.
        string url = Singleton<PlayService>.Instance.videoSource[index]["url"].ToString();
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); jo.Call("setPlayIndex", url);
    }

    public void SetTitle(string title) {
        normalTitle.text = title;
    }
    public void initTitle() {
        Task.Get(UpdateTitle(), true);
    }
    protected IEnumerator UpdateTitle() {
        // Waits 0.1 s before reading videoSourceIndex, then shows that source's "title".
        yield return new WaitForSeconds(0.1f);
        int index = Singleton<PlayService>.Instance.videoSourceIndex;
        normalTitle.text = Singleton<PlayService>.Instance.videoSource[index]["title"].ToString();
        yield return null;
    }

}
