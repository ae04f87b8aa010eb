/*
 * Drives the panels scene with text commands. The list goes to the AppMain object, then the normal
 * and VR main panels are worked with click, tap, enter, exit and slide, and time moves on with
 * wait. The helpers read a text, the name of an image's sprite or whether a canvas is enabled,
 * each found by path in the test's fresh scene. ToVR brings a test to VR mode before it starts.
 */
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelPlayerTests : SceneTest {
    const string Normal = "normalMainPanel/";
    const string VR = "vrMainPanel/";
    const string ThreeVideos = "send AppMain SetPlayLists [{\"title\":\"one\",\"url\":\"http://a/1.mp4\"},{\"title\":\"two\",\"url\":\"http://a/2.mp4\"},{\"title\":\"three\",\"url\":\"http://a/3.mp4\"}]";

    public PanelPlayerTests() : base("panels") {}

    static MediaPlayer Media => Get<MediaPlayer>("MediaPlayer");
    static string Text(string path) => Get<Text>(path).text;
    /// <summary>
    /// The sprite's name is compared, so the play/pause icon reads as "play" or "pause".
    /// </summary>
    static string Icon(string path) => Get<Image>(path).sprite.name;
    /// <summary>
    /// A panel counts as shown when its Canvas is enabled, while Active reads the game object's own
    /// flag.
    /// </summary>
    static bool Shown(string path) => Get<Canvas>(path).enabled;

    // Starts with the list, then goes to VR through the prompt.
    static void ToVR() {
        // The 3-second wait lets the prompt close and VR mode begin, as
        // FullToVRPausesPromptsThenEntersVR checks.
        Run(ThreeVideos, "wait 0.1", "click " + Normal + "btnFullToVR", "wait 3");
    }

    [Fact]
    public void PlayListPlaysTheFirstVideoAndTheLabelsFollow() {
        Run(ThreeVideos, "wait 1");
        Assert.Equal("http://a/1.mp4", Media.m_VideoPath);
        Assert.True(Media.IsPlaying());
        Assert.Equal("one", Text(Normal + "textTitle"));
        Assert.Equal("00:01", Text(Normal + "lblCurrentTime"));
        Assert.Equal("01:00", Text(Normal + "lblTotalTime"));
        Assert.Equal(1.75f, Get<Slider>(Normal + "sldPlayProgress").value, 3);
    }

    [Fact]
    public void ClicksToggleAndMoveWithTheComingTitle() {
        // The icon changes at once on the click, while the pause reaches the player only after a
        // further wait.
        Run(ThreeVideos, "wait 0.5", "click " + Normal + "btnPlayOrPause");
        Assert.Equal("play", Icon(Normal + "btnPlayOrPause"));
        Run("wait 0.1");
        Assert.False(Media.IsPlaying());
        Run("click " + Normal + "btnNext");
        // The title moves to the coming entry and the icon shows pause before the player has
        // opened the new path.
        Assert.Equal("two", Text(Normal + "textTitle"));
        Assert.Equal("pause", Icon(Normal + "btnPlayOrPause"));
        Run("wait 0.1");
        Assert.Equal("http://a/2.mp4", Media.m_VideoPath);
        Run("click " + Normal + "btnPrev", "wait 0.1");
        Assert.Equal("one", Text(Normal + "textTitle"));
        Assert.Equal("http://a/1.mp4", Media.m_VideoPath);
    }

    [Fact]
    public void PrevAtTheFirstAndNextAtTheLastStayPut() {
        Run(ThreeVideos, "wait 0.2", "click " + Normal + "btnPrev", "wait 0.1");
        Assert.Equal("one", Text(Normal + "textTitle"));
        Assert.Equal("http://a/1.mp4", Media.m_VideoPath);
        // Three nexts from the first entry: two reach the last, and the third is expected to stay
        // there.
        Run("click " + Normal + "btnNext", "wait 0.1", "click " + Normal + "btnNext", "wait 0.1", "click " + Normal + "btnNext", "wait 0.1");
        Assert.Equal("three", Text(Normal + "textTitle"));
        Assert.Equal("http://a/3.mp4", Media.m_VideoPath);
    }

    [Fact]
    public void ScrubPausesSeeksToThePercentAndPlaysAgain() {
        // This slider takes a percentage, unlike the gaze scene's 0.5: 50 of the 60-second clip
        // seeks to 30000 ms, and playback resumes.
        Run(ThreeVideos, "wait 1", "slide " + Normal + "sldPlayProgress 50");
        Assert.Equal(30000f, Media.GetCurrentTimeMs());
        Assert.True(Media.IsPlaying());
    }

    [Fact]
    public void ExitAndTitleReachTheHostsBack() {
        Run(ThreeVideos, "wait 0.2", "click " + Normal + "btnExit", "click " + Normal + "textTitle");
        // Both the exit button and the title are expected to call the host's back.
        Assert.Equal(new[] { "onBackPressed()", "onBackPressed()" }, Calls());
    }

    [Fact]
    public void LikeShareAndTheHostsColourAndTitle() {
        Run(ThreeVideos, "wait 0.2", "click " + Normal + "btnLike", "click " + Normal + "btnShare");
        // In this scene setPlayIndex gets the current URL, not an index as in the gaze scene.
        Assert.Equal(new[] { "setPlayIndex(http://a/1.mp4)", "collect()", "setPlayIndex(http://a/1.mp4)", "share()" }, Calls());
        Run("send normalMainPanel LikeImageColorRed");
        Assert.Equal(Color.red, Get<Image>(Normal + "btnLike").color);
        Run("send normalMainPanel LikeImageColorGray", "send normalMainPanel SetTitle news");
        Assert.Equal(Color.white, Get<Image>(Normal + "btnLike").color);
        Assert.Equal("news", Text(Normal + "textTitle"));
    }

    [Fact]
    public void TapTogglesThePanelWhichHidesAfterThreeSecondsUnlessPointedAt() {
        // A tap on no button hides the panel, and a second tap shows it again.
        Run(ThreeVideos, "wait 0.2", "tap 5 5", "wait 0.1");
        Assert.False(Shown("normalMainPanel"));
        // Pointing at a button holds the panel through the 3-second hide; after the exit, 3 more
        // seconds hide it.
        Run("tap 5 5", "wait 0.1", "enter " + Normal + "btnNext", "wait 3");
        Assert.True(Shown("normalMainPanel"));
        Run("exit " + Normal + "btnNext", "wait 3");
        Assert.False(Shown("normalMainPanel"));
    }

    [Fact]
    public void TapOnAButtonOrWhileThePromptShowsTogglesNothing() {
        Run(ThreeVideos, "wait 0.2", "click " + Normal + "btnLike", "wait 0.1");
        Assert.True(Shown("normalMainPanel"));
        // While the prompt is up, a tap is expected to leave the panel shown.
        Run("click " + Normal + "btnFullToVR", "tap 5 5", "wait 0.1");
        Assert.True(Shown("prompt"));
        Assert.True(Shown("normalMainPanel"));
    }

    [Fact]
    public void WithoutGyroscopeTheDragHintShowsThreeSeconds() {
        // gyro off comes before the list, so the scene has no gyroscope from the start: the drag
        // hint shows, the VR switch is hidden, and the hint goes after 3 seconds.
        Run("gyro off", ThreeVideos, "wait 0.2");
        Assert.True(Active(Normal + "dragWatch"));
        Assert.False(Active(Normal + "btnFullToVR"));
        Run("wait 3");
        Assert.False(Active(Normal + "dragWatch"));
    }

    [Fact]
    public void NoNetworkWarnsInTheLoadingText() {
        Run(ThreeVideos, "net off", "wait 0.1");
        // When the network returns, the loading text is cleared to empty.
        Assert.Equal("请检查网络!", Text(Normal + "textLoading"));
        Run("net on", "wait 0.1");
        Assert.Equal("", Text(Normal + "textLoading"));
    }

    [Fact]
    public void FullToVRPausesPromptsThenEntersVR() {
        Run(ThreeVideos, "wait 0.1", "click " + Normal + "btnFullToVR", "wait 0.1");
        // The switch pauses at once and shows the prompt; after 3 seconds VR mode holds, the VR
        // panel replaces the normal one, and the VR icon shows the paused state.
        Assert.False(Media.IsPlaying());
        Assert.True(Shown("prompt"));
        Run("wait 3");
        Assert.False(Shown("prompt"));
        Assert.True(Singleton<VRApp>.Instance.IsVRMode());
        Assert.True(Shown("vrMainPanel"));
        Assert.False(Shown("normalMainPanel"));
        Assert.True(Get<GvrViewer>("/GvrViewerMain").VRModeEnabled);
        Assert.Equal("play", Icon(VR + "btnPlayOrPause"));
    }

    [Fact]
    public void GazeOrTriggerRunsEachControl() {
        ToVR();
        // ToVR left playback paused, so one second of gaze on the play button is expected to start
        // it.
        Run("enter " + VR + "btnPlayOrPause", "wait 1", "exit " + VR + "btnPlayOrPause");
        Assert.True(Media.IsPlaying());
        Run("enter " + VR + "btnNext", "wait 1", "exit " + VR + "btnNext");
        Assert.Equal("two", Text("VRPlayerTitle/Title"));
        Assert.Equal("http://a/2.mp4", Media.m_VideoPath);
        Run("click " + VR + "btnSound", "wait 0.1");
        Assert.False(Active("SoundGroup"));
        Run("enter SoundGroup/s_3", "wait 1", "exit SoundGroup/s_3");
        // s_3 gives 0.4 here, unlike the gaze scene's button 3 at 0.3.
        Assert.Equal(0.4f, Media.GetVolume());
        Assert.Equal(Color.red, Get<Image>("SoundGroup/s_3").color);
        Assert.Equal(Color.white, Get<Image>("SoundGroup/s_4").color);
        Run("click TimeBlockGroup/tb_3", "wait 0.1");
        // The range of 12000 to 12100 ms allows for playback during the 0.1-second wait after the
        // seek.
        Assert.InRange(Media.GetCurrentTimeMs(), 12000f, 12100f);
    }

    [Fact]
    public void AGazeThatLeavesBeforeTheDwellFiresNothing() {
        ToVR();
        Run("enter " + VR + "btnPlayOrPause", "wait 0.5", "exit " + VR + "btnPlayOrPause", "wait 1");
        Assert.False(Media.IsPlaying());
        // The gaze left before the dwell ran out, so playback stays paused and the dwell bar is
        // expected to be empty.
        Assert.Equal(0f, Get<Image>("/Bar/Image-bar").fillAmount);
    }

    [Fact]
    public void VRExitAndBackToFullScreen() {
        ToVR();
        Run("click " + VR + "btnExit", "wait 0.1");
        Assert.Contains("onBackPressed()", Calls());
        Run("click " + VR + "btnVRToFull", "wait 0.1");
        Assert.False(Singleton<VRApp>.Instance.IsVRMode());
        Assert.True(Shown("normalMainPanel"));
        Assert.False(Shown("vrMainPanel"));
    }

    [Fact]
    public void VRPanelsHideOnTheirTimersAndATapShowsThem() {
        ToVR();
        // After the tap, the VR main panel hides within 3 seconds while the system panel is still
        // shown; 5 more seconds hide it and the title.
        Run("tap 5 5", "wait 3");
        Assert.False(Shown("vrMainPanel"));
        Assert.True(Shown("systemPanel"));
        Run("wait 5");
        Assert.False(Shown("systemPanel"));
        Assert.False(Shown("VRPlayerTitle"));
        Run("tap 5 5", "wait 0.1");
        Assert.True(Shown("vrMainPanel") && Shown("systemPanel") && Shown("VRPlayerTitle"));
    }

    [Fact]
    public void TheSystemPanelHidesOnlyAfterTheMainPanel() {
        ToVR();
        // The second tap comes after the main panel has hidden; 2 seconds later both panels are
        // expected to be shown.
        Run("tap 5 5", "wait 5", "tap 5 5", "wait 2");
        Assert.True(Shown("vrMainPanel"));
        Assert.True(Shown("systemPanel"));
    }
}
