/*
 * Drives the gaze scene with text commands and checks the player's state after them. The SceneTest
 * constructor builds a fresh scene for each test. "send" delivers host messages to the PlayControl
 * object, "wait" moves time on, and "tap", "slide" and "key" stand for input. Each test then reads
 * components found by path: the MediaPlayer and PlayControl on that object, and the texts, images,
 * buttons and canvases of the control canvases. Calls() returns and clears the recorded host
 * calls, so a test that checks an exact sequence first drains the calls made before it.
 */
using System;
using System.IO;
using DaltaVia.config;
using DaltaVia.PlayControl;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GazePlayerTests : SceneTest {
    /// <summary>
    /// Ends in a slash so that child names can be appended directly, as in Panel + "Slider".
    /// </summary>
    const string Panel = "/PlayControllerCanvas/bofangqiCanvas/";
    /// <summary>
    /// A volume button's path is this prefix followed by its digit, as in Volume + "5".
    /// </summary>
    const string Volume = Panel + "Volume-group/Button-volume";
    /// <summary>
    /// Two host entries, one an http URL and one an absolute file path; the next test expects them
    /// flagged URL and LOCAL in that order.
    /// </summary>
    const string TwoVideos = "send PlayControl SetPlayLists [{\"title\":\"a\",\"url\":\"http://x/a.mp4\"},{\"title\":\"b\",\"url\":\"/sdcard/b.mp4\"}]";

    public GazePlayerTests() : base("gaze") {}

    /// <summary>
    /// Each use looks the component up again, so these always refer to the scene of the running
    /// test.
    /// </summary>
    static MediaPlayer Media => Get<MediaPlayer>("PlayControl");
    static PlayControl Control => Get<PlayControl>("PlayControl");
    static string Title => Get<Text>("/PlayControllerCanvas/text-title").text;

    [Fact]
    public void StartPlaysTheFirstOfThreeBuiltInVideos() {
        Run("wait 1");
        Assert.Equal(new[] { "视频1", "视频2", "视频3" }, Control.C.playTitleLists);
        Assert.Equal(Control.C.playLists[0], Media.m_VideoPath);
        Assert.True(Media.IsPlaying());
        Assert.Equal("视频1", Title);
        Assert.Equal("00:01", Get<Text>(Panel + "time-start").text);
        Assert.Equal("01:00", Get<Text>(Panel + "time-end").text);
        // Compared to three decimal places, since float values from a division rarely match
        // exactly.
        Assert.Equal(1.75f, Get<Slider>(Panel + "Slider").value, 3);
        // Volume 0.5 lights button 5 red and leaves 6 white. Across the tests, button n stands for
        // volume n/10 (3 gives 0.3), except that 1 means mute.
        Assert.Equal(0.5f, Media.GetVolume());
        Assert.Equal(Color.red, Get<Button>(Volume + "5").colors.normalColor);
        Assert.Equal(Color.white, Get<Button>(Volume + "6").colors.normalColor);
    }

    [Fact]
    public void HostListMarksLocalEntriesAndPlaysByIndex() {
        Run("wait 0.1", TwoVideos);
        Assert.Equal(new[] { "URL", "LOCAL" }, Control.C.playFlagLists);
        Assert.Equal("http://x/a.mp4", Media.m_VideoPath);
        // The tap at 10,10 opens the full-screen canvas, as the switch test shows, where like and
        // share are expected hidden for the local entry.
        Run("send PlayControl PlayByIndex 1", "tap 10 10", "wait 0.1");
        Assert.Equal("/sdcard/b.mp4", Media.m_VideoPath);
        Assert.False(Active("/FullPlayCanvas/like"));
        Assert.False(Active("/FullPlayCanvas/share"));
    }

    [Fact]
    public void PlayByIndexWithNoNumberPlaysTheFirst() {
        // After index 1 plays, an index that is not a number is expected to fall back to entry 0,
        // so both path and title return to the first entry.
        Run("wait 0.1", TwoVideos, "send PlayControl PlayByIndex 1", "send PlayControl PlayByIndex one");
        Assert.Equal("http://x/a.mp4", Media.m_VideoPath);
        Assert.Equal("a", Control.titleText);
    }

    [Fact]
    public void DwellOnPlayTogglesPlaybackAndIcons() {
        // Each trigger is followed by a one-second wait because the dwell must run out before the
        // action fires; the next test shows that a half-second gaze does not.
        Run("wait 0.1", "send PlayControl OnPlayTrigger", "wait 1");
        Assert.False(Media.IsPlaying());
        Assert.True(Get<Image>(Panel + "Button-begin").enabled);
        Assert.False(Get<Image>(Panel + "Button-pause").enabled);
        Run("send PlayControl OnPlayTrigger", "wait 1");
        Assert.True(Media.IsPlaying());
        Assert.True(Get<Image>(Panel + "Button-pause").enabled);
    }

    [Fact]
    public void LosingFocusBeforeTheSecondCancelsTheDwell() {
        Run("wait 0.1", "send PlayControl OnPlayTrigger", "wait 0.5", "send PlayControl OnLoseFocusTrigger", "wait 1");
        Assert.True(Media.IsPlaying());
        // The dwell bar's fill is expected back at 0 once the focus is lost.
        Assert.Equal(0f, Get<Image>("/Bar/Image-bar").fillAmount);
    }

    [Fact]
    public void NextOpensBehindTheSphereWhichGoesAfterFourSeconds() {
        // After the dwell, the second path is already open but not playing, with the sphere active
        // and the title showing another text; only 4 more seconds start playback and restore the
        // video's own title.
        Run("wait 0.1", "send PlayControl OnNextTrigger", "wait 1.1");
        Assert.Equal(Control.C.playLists[1], Media.m_VideoPath);
        Assert.False(Media.IsPlaying());
        Assert.True(variable.Sphere.activeSelf);
        Assert.Equal("加载中...", Title);
        Run("wait 4");
        Assert.True(Media.IsPlaying());
        Assert.False(variable.Sphere.activeSelf);
        Assert.Equal("视频2", Title);
        Run("send PlayControl OnPrevTrigger", "wait 5");
        Assert.Equal(Control.C.playLists[0], Media.m_VideoPath);
        // Paused, the next video still plays and shows so.
        Run("send PlayControl OnPlayTrigger", "wait 1", "send PlayControl OnNextTrigger", "wait 5");
        Assert.True(variable.isPlay);
        Assert.True(Get<Image>(Panel + "Button-pause").enabled);
        Assert.False(Get<Image>(Panel + "Button-begin").enabled);
    }

    [Fact]
    public void ButtonsGreyAtTheEndsAndNothingOpens() {
        // At the first entry, prev greys its button and keeps the same path.
        Run("wait 0.1", "send PlayControl OnPrevTrigger", "wait 1");
        Assert.Equal(Color.gray, Get<Image>(Panel + "Button-previous").color);
        Assert.Equal(Control.C.playLists[0], Media.m_VideoPath);
        // PlayByIndex 2 jumps to the last of the three built-in entries, so next has nowhere to go
        // and greys instead.
        Run("send PlayControl PlayByIndex 2", "send PlayControl OnNextTrigger", "wait 1");
        Assert.Equal(Color.gray, Get<Image>(Panel + "Button-next").color);
        Assert.Equal(Control.C.playLists[2], Media.m_VideoPath);
    }

    [Fact]
    public void AnUnknownPathCountsAsTheFirstVideo() {
        Run("wait 0.1");
        // Pointing the player at a path outside the list, then pressing next, lands on entry 1, so
        // an unknown path counts as index 0.
        Media.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, "http://elsewhere/c.mp4", true);
        Run("send PlayControl OnNextTrigger", "wait 1");
        Assert.Equal(Control.C.playLists[1], Media.m_VideoPath);
    }

    [Fact]
    public void AudioShowsTheVolumeGroupAndSetVolumeColoursAndSets() {
        Run("wait 0.1", "send PlayControl OnAudioTrigger", "wait 1");
        Assert.True(Get<Canvas>(Panel + "Volume-group").enabled);
        Run("send PlayControl OnSetVolumeTrigger 3");
        Assert.Equal(Color.red, Get<Button>(Volume + "3").colors.normalColor);
        Assert.Equal(Color.white, Get<Button>(Volume + "4").colors.normalColor);
        // The expected 0.3 is compared to three places because 3/10 has no exact float value.
        Assert.Equal(0.3f, Media.GetVolume(), 3);
        // Colouring one button's normal state must leave its other states visible, so the
        // highlighted and pressed alphas are expected nonzero.
        Assert.NotEqual(0f, Get<Button>(Volume + "3").colors.highlightedColor.a);
        Assert.NotEqual(0f, Get<Button>(Volume + "4").colors.pressedColor.a);
        Run("send PlayControl OnAudioTrigger", "wait 1");
        Assert.False(Get<Canvas>(Panel + "Volume-group").enabled);
    }

    [Fact]
    public void VolumeOneMeansMute() {
        Run("wait 0.1", "send PlayControl OnSetVolumeTrigger 1");
        Assert.Equal(0f, Media.GetVolume());
        // Button 1 stores level 0 in variable.volumeNum and stays white, so no button is lit while
        // muted.
        Assert.Equal(0, variable.volumeNum);
        Assert.Equal(Color.white, Get<Button>(Volume + "1").colors.normalColor);
    }

    [Fact]
    public void TimeBlockSeeksToItsElevenths() {
        Run("wait 0.1", "send PlayControl OnTimeBlock 5", "wait 1");
        // Block 5 seeks to 5/11 of the clip length, compared to whole milliseconds; with the
        // 60-second clip of these tests that is about 27273 ms.
        Assert.Equal(5f / 11 * MediaPlayer.clipLengthMs, Media.GetCurrentTimeMs(), 0);
    }

    [Fact]
    public void ControlPanelTogglesAndHidesFiveSecondsAfterExit() {
        Canvas canvas = Get<Canvas>(Panel);
        // Entering again after 4 of the 5 seconds keeps the canvas shown, even though 6 seconds
        // have passed since the exit by the end.
        Run("wait 0.1", "send PlayControl OnPlayControlCanvasExit", "wait 4", "send PlayControl OnPlayControlCanvasEnter", "wait 2");
        Assert.True(canvas.enabled);
        // 5.1 seconds passes the five-second hide by a margin, which 5 exactly might not.
        Run("send PlayControl OnPlayControlCanvasExit", "wait 5.1");
        Assert.False(canvas.enabled);
        Run("send PlayControl OnPlayPanelTrigger", "wait 1");
        Assert.True(canvas.enabled);
        Run("send PlayControl OnPlayPanelTrigger", "wait 1");
        Assert.False(canvas.enabled);
    }

    [Fact]
    public void ExitReachesTheHostsBack() {
        Run("wait 0.1", "send PlayControl OnExitTrigger", "wait 1");
        // Calls() drains AndroidJavaObject.calls, the calls made to the host so far.
        Assert.Contains("onBackPressed()", Calls());
    }

    [Fact]
    public void NoNetworkWarnsInTheTitleOrTheFullScreenLoadingText() {
        // With the network off, the warning is expected in the title; after the tap to full
        // screen, it is expected in the full-screen title text.
        Run("wait 0.1", "net off", "wait 0.1");
        Assert.Equal("当网络不可用,请检查网络!", Title);
        Run("tap 10 10", "wait 0.1");
        Assert.Equal("当网络不可用,请检查网络!", Get<Text>("/FullPlayCanvas/text-title-1").text);
    }

    [Fact]
    public void TapOnTheSwitchGoesFullScreenAndBack() {
        GvrViewer viewer = Get<GvrViewer>("/GvrViewerMain");
        // A tap at 500,500 is expected to miss the switch, and one at 10,10 to hit it.
        Run("wait 0.1", "tap 500 500", "wait 0.1");
        Assert.False(Active("/FullPlayCanvas"));
        Run("tap 10 10", "wait 0.1");
        Assert.True(Active("/FullPlayCanvas"));
        Assert.False(viewer.VRModeEnabled);
        Assert.Equal("视频1", Get<Text>("/FullPlayCanvas/text-title").text);
        Run("send PlayControl OnSwitchVR");
        Assert.False(Active("/FullPlayCanvas"));
        Assert.True(viewer.VRModeEnabled);
        // Sends the message named all with the text false, which is expected to turn VR mode off.
        Run("send PlayControl all false");
        Assert.False(viewer.VRModeEnabled);
    }

    [Fact]
    public void FullScreenPlayNextAndScrub() {
        Run("wait 0.1", "send PlayControl OnSwitchFull", "send PlayControl OnPlayFull");
        Assert.False(Media.IsPlaying());
        // Drains the calls recorded so far so that the next check sees only those made by
        // OnNextFull.
        Calls();
        Run("send PlayControl OnNextFull");
        Assert.Equal(Control.C.playLists[1], Media.m_VideoPath);
        Assert.Equal("视频2", Get<Text>("/FullPlayCanvas/text-title").text);
        Assert.Equal(new[] { "setPlayIndex(1)", "playEvent()", "isCollect()" }, Calls());
        Assert.True(variable.isPlay);
        Assert.True(Get<Image>("/FullPlayCanvas/Button-pause").enabled);
        // Between slider down and up, the full-screen slider is set to 0.5; with the 60-second
        // clip the seek lands at 30000 ms and playback resumes.
        Run("wait 0.5", "send PlayControl OnVideoSliderDown", "slide /FullPlayCanvas/Slider 0.5", "send PlayControl OnVideoSeekSlider", "send PlayControl OnVideoSliderUp");
        Assert.Equal(30000f, Media.GetCurrentTimeMs());
        Assert.True(Media.IsPlaying());
        // OnFullHide toggles: the first call fades the full-screen canvas to alpha 0 within about
        // a second, and the second brings it back to 1.
        Run("send PlayControl OnFullHide", "wait 1.1");
        Assert.Equal(0f, Get<CanvasGroup>("/FullPlayCanvas").alpha);
        Run("send PlayControl OnFullHide", "wait 1.1");
        Assert.Equal(1f, Get<CanvasGroup>("/FullPlayCanvas").alpha);
    }

    [Fact]
    public void LikeAndShareTellTheHostAndTheHostColoursLike() {
        Run("wait 0.1", "send PlayControl OnSwitchFull", "send PlayControl OnLikeFull", "send PlayControl OnShareFull");
        // Each host action is preceded by setPlayIndex with the current index, 0 here.
        Assert.Equal(new[] { "setPlayIndex(0)", "collect()", "setPlayIndex(0)", "share()" }, Calls());
        Run("send PlayControl LikeImageColorRed");
        Assert.Equal(Color.red, Get<Image>("/FullPlayCanvas/like").color);
        Run("send PlayControl LikeImageColorGray");
        // The gray message is expected to restore white, not Color.gray.
        Assert.Equal(Color.white, Get<Image>("/FullPlayCanvas/like").color);
    }

    [Fact]
    public void BackKeyQuitsAndLLogs() {
        // Console output is captured to see what L logs and is restored in finally, so that a
        // failed Run does not leave later tests writing into this StringWriter.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try {
            // The Escape key is expected to request quit, which Application.quitRequested records.
            Run("send PlayControl L hello", "wait 0.1", "key Escape", "wait 1");
        } finally {
            Console.SetOut(console);
        }
        Assert.Contains("hello", log.ToString());
        Assert.True(Application.quitRequested);
    }
}
