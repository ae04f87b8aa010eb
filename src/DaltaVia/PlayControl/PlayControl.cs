/*
 * Runs a playlist-driven video player with two control modes: a gaze-driven VR mode and a
 * touch-driven full-screen mode, switched by OnSwitchFull and OnSwitchVR and tracked by isVrFlag.
 * In VR mode each public On*Trigger method only arms a dwell timer and records an action code.
 * Update fills a progress bar over about one second, then runs the matching underscore-prefixed
 * method through RunDwellAction. Full-screen handlers act at once. Playback goes through the AVPro
 * MediaPlayer in srcMedia, and the current item is found by matching its path against
 * Config.playLists. Share, collect and index updates are passed to the Android activity through
 * UnityPlayer.currentActivity.
 */
using UnityEngine;
using DaltaVia.config;
using LitJson;
using UnityEngine.UI;
using RenderHeads.Media.AVProVideo;
namespace DaltaVia.PlayControl
{
	public class PlayControl : MonoBehaviour
	{

		/// <summary>
		/// Shared playlist store filled by SetPlayLists; playLists, playTitleLists and
		/// playFlagLists are parallel arrays indexed by playlist position.
		/// </summary>
		public Config C=Config.CreateInstance();

		public GvrViewer gv;
		GameObject bofangqiCanvas;
		GameObject volumeGroup;
		GameObject soundButton;
		GameObject muteButton;
		GameObject bar;
		GameObject gvr;

		GameObject begin;
		GameObject pause;
		GameObject previous;
		GameObject next;
		GameObject gvrHead;
		GameObject Full;
		GameObject beginFull;
		GameObject pauseFull;
		GameObject previousFull;
		GameObject nextFull;
		GameObject SwitchFull;
		GameObject pos;
		GameObject exit;
		GameObject title;
		public MediaPlayer srcMedia;
		public Text movieTime;
		GameObject gvrm;
		GameObject buttonCanvas;
		GameObject FullPlayCanvas;
		GameObject EventSystem;
		GameObject button;
		GameObject likeFull;
		GameObject shareFull;

		/// <summary>
		/// Remembers whether playback was running when a full-screen scrub began, so
		/// OnVideoSliderUp resumes only in that case.
		/// </summary>
		bool _wasPlayingOnScrub;
		/// <summary>
		/// True after OnFullHide has faded the full-screen canvas out; the next call fades it back
		/// in.
		/// </summary>
		bool fullFlag=false;
		/// <summary>
		/// Set by OnPlayControlCanvasExit to start the five-second countdown in Update that hides
		/// the VR control panel.
		/// </summary>
		bool playerPanelFlag=false;
		bool modeSwitchFlag=true;
		bool pubFlag=true;
		bool panelHidden=true;
		/// <summary>
		/// True in VR gaze mode, false in full-screen mode; Update picks which widgets to refresh
		/// from it.
		/// </summary>
		bool isVrFlag=true;
		bool isLikeFlag=true;
		bool isDwelling=false;

		/// <summary>
		/// Screen-space corner of the mode-switch button, captured once in Start and used as the
		/// origin of the click box tested in Update.
		/// </summary>
		float button_x;
		float button_y;
		/// <summary>
		/// Original bar position, restored after each completed dwell because the On*Trigger
		/// methods move the bar onto the gazed button.
		/// </summary>
		float initBar_x;
		float initBar_y;
		float initBar_z;
		float currentTime=0.0F;
		float playerPanelCurrentTime=0.0F;
		float pubCurrentTime=0.0F;
		/// <summary>
		/// Last fraction Update wrote to sliderFull; OnVideoSeekSlider compares against it to tell
		/// user drags from playback updates.
		/// </summary>
		float _setVideoSeekSliderValue;
		int durationSeconds;
		int totalTime=0;
		/// <summary>
		/// Action code run when the dwell completes: 1 panel, 2 volume, 3 previous, 4 next, 5
		/// play/pause, 6 exit, 7 time block.
		/// </summary>
		int dwellAction=0;
		int pubTime=0;
		int playerPanelTime=0;
		float volumeSet=1;

		Text timeStart;
		Text timeEnd;
		Text timeStartFull;
		Text timeEndFull;
		Slider slider;
		Slider sliderFull;
		/// <summary>
		/// Shared ColorBlock; values set in one method carry into the next method that copies it
		/// onto a Button.
		/// </summary>
		ColorBlock myColor;
		public float hSliderValue;
		public string titleText;
		public float aduio;
		public int movieSpeed=1000;
		public bool aduioFlag = true;
		public bool isAduioFlag = true;
		public Vector3 myValue = new Vector3(0.0f, 0.0f, 0.0f);
		public int duration;
		/// <summary>
		/// Index of the last gazed time block; _OnTimeBlock seeks to timeBlock/11 of the duration.
		/// </summary>
		public int timeBlock=0;
		public Material renderMaterial;
		
		/// <summary>
		/// While true, Update shows a loading prompt each frame until the media reports playing,
		/// then shows the title and clears the flag.
		/// </summary>
		bool playFlag=true;

		void Start ()
		{
			// Runs before the scene lookups below; this works only because isVrFlag starts true,
			// so SetPlayLists skips the likeFull and shareFull calls that would need them.
			SetPlayLists("[{\"title\":\"视频1\",\"url\":\"http://media.demo-host.example/5a130450b8df7fc10493449e917efe46.mp4\"},{\"title\":\"视频2\",\"url\":\"http://media.demo-host.example/350f6ba182a58347a093c508e0e2d9b2.mp4\"},{\"title\":\"视频3\",\"url\":\"http://files.demo-host.example/e1868a3324d5387dfc3cacabd7b9a61f.mp4\"}]");
			// Objects are found by absolute hierarchy path; a renamed or moved object makes Find
			// return null and the following member access throw.
			slider = GameObject.Find ("/PlayControllerCanvas/bofangqiCanvas/Slider").GetComponent<Slider> ();
			bofangqiCanvas = GameObject.Find ("/PlayControllerCanvas/bofangqiCanvas/").gameObject;
			volumeGroup = GameObject.Find ("/PlayControllerCanvas/bofangqiCanvas/Volume-group").gameObject;
			volumeGroup.transform.GetComponent<Canvas> ().enabled = false;

			bar =GameObject.Find("/Bar/Image-bar").gameObject;
			initBar_x =bar.transform.position.x;
			initBar_y =bar.transform.position.y;
			initBar_z =bar.transform.position.z;
			myColor= ColorBlock.defaultColorBlock;
			gvr =GameObject.Find("/GvrHead/Camera/GvrReticle/").gameObject;
			gvrHead =GameObject.Find("/GvrHead").gameObject;

			begin =GameObject.Find("/PlayControllerCanvas/bofangqiCanvas/Button-begin").gameObject;

			pause =GameObject.Find("/PlayControllerCanvas/bofangqiCanvas/Button-pause").gameObject;

			previous =GameObject.Find("/PlayControllerCanvas/bofangqiCanvas/Button-previous").gameObject;

			next =GameObject.Find("/PlayControllerCanvas/bofangqiCanvas/Button-next").gameObject;

			timeStart =GameObject.Find("/PlayControllerCanvas/bofangqiCanvas/time-start").GetComponent<Text>();

			timeEnd =GameObject.Find("/PlayControllerCanvas/bofangqiCanvas/time-end").GetComponent<Text>();
		
			pos =GameObject.Find("/PlayControllerCanvas/buttonCanvas/Button-change").gameObject;
			soundButton =GameObject.Find("/PlayControllerCanvas/bofangqiCanvas/Button-sound").gameObject;
			exit =GameObject.Find("/PlayControllerCanvas/buttonCanvas/Button-out").gameObject;
			buttonCanvas=GameObject.Find("/PlayControllerCanvas/buttonCanvas/").gameObject;
			// Paints volume buttons 1–5 red and 6–10 white and sets the player volume to 0.5.
			OnSetVolumeTrigger (5);

			gvrm=GameObject.Find("/GvrViewerMain").gameObject;
			Full=GameObject.Find("/FullPlayCanvas").gameObject;
			sliderFull =GameObject.Find ("/FullPlayCanvas/Slider").GetComponent<Slider> ();
			timeStartFull =GameObject.Find("/FullPlayCanvas/time-start").GetComponent<Text>();
			timeEndFull =GameObject.Find("/FullPlayCanvas/time-end").GetComponent<Text>();
			previousFull =GameObject.Find("/FullPlayCanvas/Button-previous").gameObject;
			nextFull =GameObject.Find("/FullPlayCanvas/Button-next").gameObject;
			beginFull =GameObject.Find("/FullPlayCanvas/Button-begin").gameObject;
			pauseFull =GameObject.Find("/FullPlayCanvas/Button-pause").gameObject;
			likeFull=GameObject.Find("/FullPlayCanvas/like").gameObject;
			shareFull=GameObject.Find("/FullPlayCanvas/share").gameObject;

			SwitchFull = GameObject.Find("/SwitchFull").gameObject;
			button = GameObject.Find("/SwitchFull/Button").gameObject;
			button_x = button.GetComponent<RectTransform> ().position.x;
			button_y = button.GetComponent<RectTransform> ().position.y;
			EventSystem =GameObject.Find("/EventSystem").gameObject;
		
			variable.Sphere = GameObject.Find("/Sphere").gameObject;
			variable.Sphere.SetActive(false);

			// Deactivated last, because GameObject.Find does not return inactive objects and the
			// full-screen children above had to be looked up first.
			Full.SetActive (false);
		}
		void Update () {
			//network
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				if (isVrFlag) {
					ShowTitle ("当网络不可用,请检查网络!", true);
				} else {
					ShowTitleFullLoad ("当网络不可用,请检查网络!");
				}
			} else if (!isVrFlag) {
				ShowTitleFullLoad (string.Empty);
			}

			if (playFlag) {
				if (isVrFlag) {
					// Hiding before showing again re-arms the six-second hide timer each frame
					// until playback starts.
					HideTitle ();
					if (!srcMedia.Control.IsPlaying ()) {
						ShowTitle ("加载中...", true);
					} else {
						ShowTitle (titleText);
						playFlag = false;
					}
				} else if (!srcMedia.Control.IsPlaying ()) {
					ShowTitleFullLoad ("加载中...");
				} else {
					HideTitleFullLoad ();
					playFlag = false;
				}
			}

			if (isVrFlag) {
				UpdateMovieTime (timeEnd);
				UpdateTotalTime (timeStart);
				UpdateSlider (slider);
				// Gaze dwell: the On*Trigger methods set totalTime to 1 and dwellAction. Here fillAmount
				// grows with elapsed seconds, so the bar is full after about 1 s. The next frame
				// past 1 s resets the bar and fires RunDwellAction(dwellAction). OnLoseFocusTrigger cancels the
				// dwell.
				if (isDwelling) {
					gvr.GetComponent<MeshRenderer> ().enabled = false;
					if (currentTime <= totalTime) {
						currentTime = currentTime + Time.deltaTime;
						bar.transform.GetComponent<Image> ().fillAmount = currentTime;
					} else {
						isDwelling = false;
						totalTime = 0;
						currentTime = 0.0f;
						bar.transform.GetComponent<Image> ().fillAmount = 0.0f;
						gvr.GetComponent<MeshRenderer> ().enabled = true;
						bar.transform.position = new Vector3 (initBar_x, initBar_y, initBar_z);
						RunDwellAction (dwellAction);
					}
				}

				//隐藏提示信息
				if (pubFlag) {
					// Counts up to pubTime (6 after ShowTitle) and then hides the VR title; this
					// countdown runs only in VR mode.
					if (pubCurrentTime <= pubTime) {
						pubCurrentTime = pubCurrentTime + Time.deltaTime;	
					} else {
						pubTime = 0;
						pubCurrentTime = 0.0f;
						pubFlag = false;
						HideTitle ();
					}
				}
				//隐藏播放控制器
				if (playerPanelFlag) {
					// Hides the VR control panel once five seconds pass after
					// OnPlayControlCanvasExit, unless OnPlayControlCanvasEnter clears the flag
					// first.
					if (playerPanelCurrentTime <= playerPanelTime) {
						playerPanelCurrentTime = playerPanelCurrentTime + Time.deltaTime;	
					} else {
						playerPanelTime = 0;
						playerPanelCurrentTime = 0.0f;
						playerPanelFlag = false;
						_OnPlayControlCanvasExit ();
					}
				}

				//全屏切换按钮
				if (Input.GetMouseButtonDown (0)) {
					// Click box is 103 by 65 pixels up and right of the button's captured
					// position; for example, with button_x 900 and button_y 40, a click at (950,
					// 80) switches to full screen.
					if (Input.mousePosition.x >= button_x) {
						if (Input.mousePosition.x <= button_x + 103) {
							if (Input.mousePosition.y >= button_y) {
								if (Input.mousePosition.y <= button_y + 65) {
									OnSwitchFull ();
								}
							}
						}
					}
				}
			} else {
				UpdateMovieTime (timeEndFull);
				UpdateTotalTime (timeStartFull);
				// Full-screen slider uses a 0–1 fraction: 30000 ms played of 120000 ms gives 0.25.
				// The same value goes into _setVideoSeekSliderValue so OnVideoSeekSlider does not
				// read it as a drag.
				if (srcMedia && srcMedia.Info != null && srcMedia.Info.GetDurationMs () > 0f) {
					float fraction = srcMedia.Control.GetCurrentTimeMs () / srcMedia.Info.GetDurationMs ();

					_setVideoSeekSliderValue= fraction;
					sliderFull.value = fraction;


				}
			}


			if (Input.GetKey (KeyCode.Escape))
				Application.Quit ();


		}
		//进度条回调
		void RunDwellAction(int dwellAction){
			// Codes are set by the matching On*Trigger methods; any other value, including 0 after
			// a cancel, does nothing.
			switch (dwellAction) {
			case 1:
				_OnPlayPanelTrigger ();
				break;
			case 2:
				_OnAudioTrigger ();
				break;
			case 3:
				_OnPrevTrigger ();
				break;
			case 4:
				_OnNextTrigger ();
				break;
			case 5:
				_OnPlayTrigger ();
				break;
			case 6:
				_OnExitTrigger ();
				break;
			case 7:
				_OnTimeBlock ();
				break;
			default:
				break;
			}
		}
		//播放器列表
		public void SetPlayLists(string listsJson){
			// Expects a JSON array of objects with "title" and "url" keys; the list needs at least
			// one entry, since entry 0 is opened at once.
			JsonData lists=JsonMapper.ToObject (listsJson);
			C.playLists = new string[lists.Count];
			C.playTitleLists = new string[lists.Count];
			C.playFlagLists = new string[lists.Count];

			for (int i = 0; i < lists.Count; i++) {
				C.playTitleLists [i] =lists [i]["title"].ToString();
				C.playLists [i] = lists [i]["url"].ToString();

				// Any url that contains "http" anywhere is tagged URL, and everything else LOCAL;
				// full-screen mode hides like and share for LOCAL entries.
				if (lists [i] ["url"].ToString ().IndexOf ("http") == -1) {
					C.playFlagLists [i] = "LOCAL";
				} else {
					C.playFlagLists [i] = "URL";
				}
			}
			variable.isPlay = true;
			titleText=C.playTitleLists [0];
			if (!isVrFlag) {
				ShowTitleFull (C.playTitleLists [0]);
				likeFull.SetActive (false);
				shareFull.SetActive (false);
			}
			// The third argument starts the first entry playing as soon as it loads.
			srcMedia.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, C.playLists [0], true);
		}
		//播放器可视
		public void OnPlayControlCanvasEnter(){
			
				// Stops the pending hide countdown; it does not reset the elapsed time already
				// counted.
				playerPanelFlag = false;

		}
		//播放器隐藏
		public void OnPlayControlCanvasExit(){
			playerPanelFlag = true;
			playerPanelTime = 5;

		}
		/// <summary>
		/// Runs from Update when the hide countdown expires; panelHidden lets the next panel gaze
		/// in _OnPlayPanelTrigger show it again.
		/// </summary>
		void _OnPlayControlCanvasExit(){
		
			panelHidden=true;
			bofangqiCanvas.transform.GetComponent<Canvas> ().enabled=false;

			bofangqiCanvas.transform.GetComponent<CanvasScaler> ().enabled =false;

			bofangqiCanvas.transform.GetComponent<GraphicRaycaster> ().enabled =false;
			volumeGroup.transform.GetComponent<Canvas> ().enabled=false;
		}
		public void OnPlayTrigger(){
			totalTime = 1;
			isDwelling = true;
			dwellAction = 5;

			Image _begin = begin.GetComponent<Image> ();
			Image _pause = pause.GetComponent<Image> ();
			// The bar ends at the pause icon's position and rotation, because the second
			// assignment of each pair replaces the first.
			bar.transform.position = new Vector3 (_begin.transform.position.x, _begin.transform.position.y, _begin.transform.position.z);
			bar.transform.position = new Vector3 (_pause.transform.position.x, _pause.transform.position.y, _pause.transform.position.z);
			bar.transform.rotation = _begin.transform.rotation;
			bar.transform.rotation = _pause.transform.rotation;
		}
		//播放按钮
		void _OnPlayTrigger(){
			Image _begin = begin.GetComponent<Image> ();
			Image _pause = pause.GetComponent<Image> ();

			// variable.isPlay is the shared play state; the icons show the action the next gaze
			// will take.
			if (variable.isPlay) {
				_begin.enabled = true;
				_pause.enabled = false;
				srcMedia.Pause ();
				variable.isPlay = false;
			} else {
				_begin.enabled = false;
				_pause.enabled = true;

				srcMedia.Play ();
				variable.isPlay = true;
			}
			isDwelling = false;
		}
		//上一个
		public void OnPrevTrigger(){
			totalTime = 1;
			isDwelling = true;
			dwellAction = 3;
			Button _previous=previous.transform.GetComponent<Button> ();
			bar.transform.position = new Vector3 (_previous.transform.position.x, _previous.transform.position.y, _previous.transform.position.z);
			bar.transform.rotation = _previous.transform.rotation;
		}
		void _OnPrevTrigger(){
			Image _previous=previous.transform.GetComponent<Image> ();
			// FindKey returns 0 when the current path is not in the list, so an unknown video is
			// treated as the first item.
			int num=FindKey (srcMedia.m_VideoPath, C.playLists);
			if (num == 0) {
				// At the first item nothing loads and only the previous icon turns gray.
				_previous.color = Color.gray;

				myColor.normalColor = Color.gray;
				myColor.highlightedColor = Color.gray;
				myColor.colorMultiplier = 1;
			} else {
				Image _next = next.transform.GetComponent<Image>();
				_next.color = Color.white;
				_previous.color = Color.white;

				myColor.normalColor =Color.white;
				myColor.highlightedColor=Color.white;
				myColor.colorMultiplier=5;


				titleText = C.playTitleLists [num - 1];
				playFlag = true;
				//播放黑色背景
				variable.Sphere.SetActive(true);
				// Loads without autoplay behind the black sphere; mask starts playback four
				// seconds later.
				srcMedia.OpenVideoFromFile (MediaPlayer.FileLocation.AbsolutePathOrURL, C.playLists [num - 1], false);
				this.Invoke("mask",4.0f);
			}
			isDwelling = false;
		}
		//下一个
		public void OnNextTrigger(){
			totalTime = 1;
			isDwelling = true;
			dwellAction = 4;
			Button _next=next.transform.GetComponent<Button> ();
			bar.transform.position = new Vector3 (_next.transform.position.x, _next.transform.position.y, _next.transform.position.z);
			bar.transform.rotation = _next.transform.rotation;
		}
		void _OnNextTrigger(){
			Image _next = next.transform.GetComponent<Image>();
			int num=FindKey (srcMedia.m_VideoPath, C.playLists);
			// At the last index nothing loads and only the next icon turns gray; otherwise the
			// item at num + 1 is opened the same way as in _OnPrevTrigger.
			if (num == C.playLists.Length-1) {
				_next.color = Color.gray;
				myColor.normalColor = Color.gray;
				myColor.highlightedColor = Color.gray;
				myColor.colorMultiplier = 1;
			} else {
				Image _previous=previous.transform.GetComponent<Image> ();
				_previous.color = Color.white;
				_next.color = Color.white;

				myColor.normalColor =Color.white;
				myColor.highlightedColor=Color.white;
				myColor.colorMultiplier=5;

				titleText=C.playTitleLists[num + 1];
				playFlag = true;
				//播放黑色背景
				variable.Sphere.SetActive(true);
				srcMedia.OpenVideoFromFile (MediaPlayer.FileLocation.AbsolutePathOrURL, C.playLists [num + 1], false);
				this.Invoke("mask",4.0f);
			}
			isDwelling = false;
		}
		/// <summary>
		/// Called by Invoke from the previous/next handlers: removes the black sphere, starts
		/// playback and shows the pause icon.
		/// </summary>
		public void mask(){
			variable.Sphere.SetActive (false);
			srcMedia.Play ();
			variable.isPlay = true;
			begin.GetComponent<Image> ().enabled = false;
			pause.GetComponent<Image> ().enabled = true;
		}
		//获取视频时间
		public void UpdateTotalTime(Text text){
			// Shows elapsed time as mm:ss, updated only while variable.isPlay is true, so a paused
			// video keeps the last text. For example, 125400 ms gives 125 s, 2 minutes and 5
			// seconds, "02:05".
			if (text.text != null) {
				if(variable.isPlay){
					int length =(int)srcMedia.Control.GetCurrentTimeMs ();
					int totalSeconds=length / 1000;
					int minutes = totalSeconds / 60;
					int seconds=totalSeconds - minutes* 60;
					text.text = TwoDigits (minutes) + ":" + TwoDigits (seconds);
				}
			}
		}
		public void UpdateMovieTime(Text text){
			if (text.text != null) {
				if(variable.isPlay){
					// Cast to int happens before the division, so the duration is truncated to
					// whole seconds; 5999999 ms gives 5999 s, "99:59", and longer videos show
					// three-digit minutes.
					durationSeconds=(int)srcMedia.Info.GetDurationMs () / 1000;
					int minutes = durationSeconds / 60;
					int seconds=durationSeconds - minutes* 60;
					text.text = TwoDigits (minutes) + ":" + TwoDigits (seconds);
				}
			}
		}

		public void UpdateSlider(Slider obj){


			if (srcMedia.Info.GetDurationMs () != 0) {
				// VR slider uses a 0–100 scale: 30000 ms played of 60000 ms gives 30000 / 600 =
				// 50.
				obj.value =srcMedia.Control.GetCurrentTimeMs () / (srcMedia.Info.GetDurationMs () / 100);
			}
		}
		//播放器显示
		public void OnPlayPanelExit(){

		}
		public void OnPlayPanelTrigger(){
			totalTime = 1;
			isDwelling = true;
			dwellAction = 1;
			bar.transform.position = new Vector3 (pos.transform.position.x, pos.transform.position.y, pos.transform.position.z);
			bar.transform.rotation = pos.transform.rotation;
		}
		void _OnPlayPanelTrigger(){
			// Toggles the VR control panel; showing it also resets aduioFlag so the next volume
			// gaze opens the volume group. Hiding it closes the volume group too.
			if (panelHidden) {
				panelHidden = false;
				bofangqiCanvas.transform.GetComponent<Canvas> ().enabled = true;
				bofangqiCanvas.transform.GetComponent<CanvasScaler> ().enabled = true;
				bofangqiCanvas.transform.GetComponent<GraphicRaycaster> ().enabled = true;
				aduioFlag = true;
			} else {
				panelHidden = true;
				bofangqiCanvas.transform.GetComponent<Canvas> ().enabled = false;
				bofangqiCanvas.transform.GetComponent<CanvasScaler> ().enabled = false;
				bofangqiCanvas.transform.GetComponent<GraphicRaycaster> ().enabled = false;
				volumeGroup.transform.GetComponent<Canvas> ().enabled=false;
			}
		}
		//音量
		public void OnAudioTrigger(){
			totalTime = 1;
			isDwelling = true;
			dwellAction = 2;
			bar.transform.position = new Vector3 (soundButton.transform.position.x, soundButton.transform.position.y, soundButton.transform.position.z);
			bar.transform.rotation = soundButton.transform.rotation;

		}
		//显示10个音量值
		void _OnAudioTrigger(){
			// The first gaze opens the ten-step volume group and reapplies the stored level. The
			// second closes it.
			if (aduioFlag) {					
				volumeGroup.transform.GetComponent<Canvas> ().enabled=true;
				aduioFlag = false;
				myColor.normalColor =Color.red;
				myColor.colorMultiplier=1;

				volumeSet = variable.volumeNum * 0.1f;

				srcMedia.Control.SetVolume (volumeSet);
				OnSetVolumeTrigger (variable.volumeNum);
			} else {

				volumeGroup.transform.GetComponent<Canvas> ().enabled=false;
				aduioFlag = true;
			}
			isDwelling = false;


		}
		//设置音量
		public void OnSetVolumeTrigger(int num){
			// Buttons 1..num are painted red and the rest white, then volume is set to num × 0.1.
			// For example, num 7 gives buttons 1–7 red, 8–10 white, volume 0.7. When num is 1 it
			// becomes 0, so button 1 is repainted white and the volume becomes 0.
			for(int i=1;i<=num;i++){
				GameObject volumeButton = GameObject.Find ("/PlayControllerCanvas/bofangqiCanvas/Volume-group/Button-volume"+i+"").gameObject;
				myColor.normalColor =Color.red;
				myColor.colorMultiplier=1;
				volumeButton.transform.GetComponent<Button> ().colors = myColor;
			}
			if (num == 1) {
				num = 0;
			}
			for (int i=num+1; i<=10; i++) {
				GameObject volumeButton = GameObject.Find ("/PlayControllerCanvas/bofangqiCanvas/Volume-group/Button-volume"+i+"").gameObject;
				myColor.normalColor =Color.white;
				myColor.colorMultiplier=1;
				volumeButton.transform.GetComponent<Button> ().colors = myColor;
			}

			variable.volumeNum = num;
			volumeSet=(float)(num * 0.1);
			srcMedia.Control.SetVolume (volumeSet);

		}
		public void SetVolumeShow(bool flag){

			// Shows or hides the images of volume buttons 1 to 10, found by name.
			for (int i = 1; i < 11; i++) {
				GameObject volumeButton = GameObject.Find ("/PlayControllerCanvas/bofangqiCanvas/Volume-group/Button-volume"+i+"").gameObject;

				if(flag ){
					volumeButton.transform.GetComponent<Image> ().enabled=true;
				}else{
					volumeButton.transform.GetComponent<Image> ().enabled=false;
				}
			}
		}


		//退出
		public void OnExitTrigger(){
			totalTime = 1;
			isDwelling = true;
			dwellAction = 6;
			bar.transform.position = new Vector3 (exit.transform.position.x, exit.transform.position.y, exit.transform.position.z);
			bar.transform.rotation = exit.transform.rotation;
		}
		public void _OnExitTrigger(){
			// Exit is passed to the Android activity as a back press; this only works on an
			// Android player.
			AndroidJavaClass jcl = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jcl.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("onBackPressed");
		}
		//失去焦点
		public void OnLoseFocusTrigger(){
			// Cancels a running dwell before it completes, so RunDwellAction is not called for it.
			isDwelling = false;
			totalTime = 0;
			currentTime = 0.0f;
			bar.transform.GetComponent<Image> ().fillAmount = 0.0f;
			gvr.GetComponent<MeshRenderer> ().enabled = true;
		}
		//提示信息
		void ShowTitle(string titleString,bool flag = false){
			pubFlag = true;
			pubTime = 6;

			// When flag is true the text is a status message in a smaller gray font; otherwise it
			// is a video title at size 11 in white.
			Text title = GameObject.Find("/PlayControllerCanvas/text-title").GetComponent<Text>();
			title.enabled=true;
			title.text= titleString;
			if (flag) {
				title.fontSize = 7;
				title.color=new Color (195/255f, 195/255f, 195/255f);
			} else {
				title.fontSize = 11;
				title.color=Color.white;
			}
		}
		//隐藏提示信息
		void HideTitle(){
			Text title = GameObject.Find("/PlayControllerCanvas/text-title").GetComponent<Text>();
			title.text= string.Empty;
			title.enabled=false;
		}

		//close vr mode
		public void all(bool flag){
			// Turns off VR rendering on the GvrViewer found in Start.
			gvrm.transform.GetComponent<GvrViewer> ().VRModeEnabled=false;

		}
		//事件响应之后进行动画处理
		public void OnTimeBlock(int t){
			totalTime = 1;
			isDwelling = true;
			dwellAction = 7;
			timeBlock = t;
			// t selects the tBlock_t object the bar moves to; the same t later sets the seek
			// point.
			GameObject time=GameObject.Find("/PlayControllerCanvas/bofangqiCanvas/timeBlock/tBlock_"+t+"").gameObject;
			bar.transform.position = new Vector3 (time.transform.position.x, time.transform.position.y, time.transform.position.z);
			bar.transform.rotation = time.transform.rotation;
		}
		void _OnTimeBlock(){
			// Seeks to t/11 of the duration; for example, t 3 with a 110000 ms video seeks to
			// 30000 ms.
			srcMedia.Control.Seek ((float)timeBlock/11*srcMedia.Info.GetDurationMs ());
		}


		//音量颜色
		void volumeColor(int num){
			// Paints volume buttons 1..num gray, with white highlight, pressed and disabled
			// colors.
			for(int i=1;i<=num;i++){
				
				GameObject volumeButton = GameObject.Find ("/PlayControllerCanvas/bofangqiCanvas/Volume-group/Button-volume"+i+"").gameObject;
				volumeButton.transform.GetComponent<Image> ().color = Color.gray;
				myColor.normalColor = Color.gray;
				myColor.highlightedColor = Color.white;
				myColor.pressedColor = Color.white;
				myColor.disabledColor = Color.white;
				myColor.colorMultiplier = 1;
				volumeButton.transform.GetComponent<Button> ().colors = myColor;
			}

		}

		private static string TwoDigits(int time){
			// Pads only values below 10: 5 gives "05", 42 gives "42".
			return time < 10 ? "0" + time : time.ToString ();
		}
			
		/// <summary>
		/// Returns the index of the last exact match, so with duplicate URLs the later copy wins;
		/// with no match it returns 0.
		/// </summary>
		private static int FindKey(string val,string[] args) {
			int len = args.Length-1;
			int result=0;
			for (int i = 0; i <= len; i++) {
				if (args [i] == val) {
					result = i;
				}
			}
			return result;
		}


		/////Full v2rsion
		void ShowTitleFull(string titleString){
			// Sets the same hide timer as ShowTitle, but Update counts it down only in VR mode.
			pubFlag = true;
			pubTime = 5;

			Text title = GameObject.Find("/FullPlayCanvas/text-title").GetComponent<Text>();
			title.enabled=true;
			title.text= titleString;

		}
		/// <summary>
		/// Uses the second full-screen text, separate from the title text, for loading and network
		/// messages.
		/// </summary>
		void HideTitleFullLoad(){
			Text title = GameObject.Find("/FullPlayCanvas/text-title-1").GetComponent<Text>();
			title.text= string.Empty;
			title.enabled=false;
		}
		void ShowTitleFullLoad(string titleString){
			pubFlag = true;
			pubTime = 5;

			Text title = GameObject.Find("/FullPlayCanvas/text-title-1").GetComponent<Text>();
			title.enabled=true;
			title.text= titleString;
		}
		public void OnNextFull(){
			Image _next = nextFull.transform.GetComponent<Image>();
			int num=FindKey (srcMedia.m_VideoPath, C.playLists);
			// Full-screen next opens with autoplay at once, with no sphere or delay, and sets
			// like/share visibility from the entry's LOCAL or URL tag.
			if (num == C.playLists.Length-1) {
				_next.color = Color.gray;
				myColor.normalColor = Color.gray;
				myColor.highlightedColor = Color.gray;
				myColor.colorMultiplier = 1;
			} else {
				Image _previous=previousFull.transform.GetComponent<Image> ();
				_previous.color = Color.white;
				_next.color = Color.white;

				myColor.normalColor =Color.white;
				myColor.highlightedColor=Color.white;
				myColor.colorMultiplier=5;
				ShowTitleFull (C.playTitleLists [num + 1]);

				titleText=C.playTitleLists [num + 1];

				playFlag = true;
				srcMedia.OpenVideoFromFile (MediaPlayer.FileLocation.AbsolutePathOrURL, C.playLists [num + 1], true);
				variable.isPlay = true;
				beginFull.GetComponent<Image> ().enabled = false;
				pauseFull.GetComponent<Image> ().enabled = true;
				if (C.playFlagLists [num + 1] == "LOCAL") {
					likeFull.SetActive (false);
					shareFull.SetActive (false);
				} else {
					likeFull.SetActive (true);
					shareFull.SetActive (true);
				}
			}
			// These Android calls run even when already at the last item and nothing new was
			// loaded.
			SetPlayIndexToAndroid ();
			PlayEvent ();
			IsCollect ();
		}
		public void OnPrevFull(){
			Image _previous=previousFull.transform.GetComponent<Image> ();
			int num=FindKey (srcMedia.m_VideoPath, C.playLists);
			// Mirror of OnNextFull for the previous item; at index 0 only the icon turns gray, but
			// the Android calls still run.
			if (num == 0) {
				_previous.color = Color.gray;

				myColor.normalColor = Color.gray;
				myColor.highlightedColor = Color.gray;
				myColor.colorMultiplier = 1;
			} else {
				Image _next = nextFull.transform.GetComponent<Image>();
				_next.color = Color.white;
				_previous.color = Color.white;

				myColor.normalColor =Color.white;
				myColor.highlightedColor=Color.white;
				myColor.colorMultiplier=5;
				ShowTitleFull (C.playTitleLists [num - 1]);
				titleText=C.playTitleLists [num - 1];
				playFlag = true;
				srcMedia.OpenVideoFromFile (MediaPlayer.FileLocation.AbsolutePathOrURL, C.playLists [num - 1], true);
				variable.isPlay = true;
				beginFull.GetComponent<Image> ().enabled = false;
				pauseFull.GetComponent<Image> ().enabled = true;
				if (C.playFlagLists [num - 1] == "LOCAL") {
					likeFull.SetActive (false);
					shareFull.SetActive (false);
				} else {
					likeFull.SetActive (true);
					shareFull.SetActive (true);
				}
			}
			isDwelling = false;
			SetPlayIndexToAndroid ();
			PlayEvent ();
			IsCollect ();
		}
		public void OnPlayFull(){
			Image _begin = beginFull.GetComponent<Image> ();
			Image _pause = pauseFull.GetComponent<Image> ();

			// Toggles playback at once and swaps the full-screen icons to match variable.isPlay.
			if (variable.isPlay) {
				_begin.enabled = true;
				_pause.enabled = false;
				srcMedia.Pause ();
				variable.isPlay = false;
			} else {
				_begin.enabled = false;
				_pause.enabled = true;

				srcMedia.Play ();
				variable.isPlay = true;
			}
		}
		public void OnLikeFull(){
			// Both branches call collect, so isLikeFlag does not change what this does.
			if (isLikeFlag) {
				collect ();
			} else {
				collect ();
			}
		}
		public void OnShareFull(){
			SetPlayIndexToAndroid ();
			share ();
		}
		public void OnVideoSeekSlider(){
			if ( srcMedia && sliderFull) {
				float newTime = 0f;

				// A differing value can only come from input, because Update writes both values
				// together. For example, 0.25 on a 200000 ms video seeks to 50000 ms.
				if ( sliderFull.value != _setVideoSeekSliderValue ) {
					// User must have dragged the slider
					newTime = sliderFull.value * srcMedia.Info.GetDurationMs ();
					srcMedia.Control.Seek (newTime);
				}
			}
		}
		public void OnVideoSliderDown()
		{
			if (srcMedia) {
				// Pauses while scrubbing so frames do not advance during the drag, and applies the
				// seek for the press position at once.
				_wasPlayingOnScrub = srcMedia.Control.IsPlaying();
				if ( _wasPlayingOnScrub ) {
					srcMedia.Control.Pause();
				}

				OnVideoSeekSlider ();
			}
		}
		public void OnVideoSliderUp()
		{
			if( srcMedia && _wasPlayingOnScrub) {
				srcMedia.Control.Play();
				_wasPlayingOnScrub = false;
			}
		}
		public void OnFullHide(){
			// Alternates between Utility.FadeIn and Utility.FadeOut on the full-screen canvas each
			// call.
			if (fullFlag) {
				Utility.FadeIn(GameObject.Find("/FullPlayCanvas"),1);
				fullFlag = false;
			}else {
				Utility.FadeOut(GameObject.Find("/FullPlayCanvas"),1);
				fullFlag = true;
			}
		}
		public void OnSwitchVR(){
			// Restores gaze mode: VR rendering, reticle, gaze input and both control canvases.
			// Both play/pause icon pairs are then synced to variable.isPlay.
			isVrFlag = true;
			Full.SetActive (false);
			gvrm.transform.GetComponent<GvrViewer> ().VRModeEnabled=true;
			bar.SetActive(true);
			buttonCanvas.SetActive (true);
			bofangqiCanvas.SetActive (true);
			GameObject.Find("/PlayControllerCanvas_1/bofangqiCanvas").GetComponent<Canvas> ().enabled=true;
			GameObject.Find("/PlayControllerCanvas_1/buttonCanvas").GetComponent<Canvas> ().enabled=true;

			gvr.SetActive(true);
			EventSystem.transform.GetComponent<GazeInputModule> ().enabled=true;

			SwitchFull.SetActive (true);
			Image _begin = begin.GetComponent<Image> ();
			Image _pause = pause.GetComponent<Image> ();
		
			Image __begin = GameObject.Find("/PlayControllerCanvas_1/bofangqiCanvas/Button-begin").GetComponent<Image>();
			Image __pause = GameObject.Find("/PlayControllerCanvas_1/bofangqiCanvas/Button-pause").GetComponent<Image>();

			if (variable.isPlay) {
				_begin.enabled = false;
				_pause.enabled = true;

				__begin.enabled =false;
				__pause.enabled =true;
			} else {
				_begin.enabled = true;
				_pause.enabled = false;

				__begin.enabled =true;
				__pause.enabled =false;
			}
		}
		public void OnSwitchFull(){
			isVrFlag = false;

			// Turns off VR rendering, reticle and gaze input so touch events reach the full-screen
			// canvas, then shows that canvas. The full-screen title and like/share come from the
			// current playlist entry.
			gvrm.transform.GetComponent<GvrViewer> ().VRModeEnabled=false;
			bar.SetActive(false);
			buttonCanvas.SetActive (false);
			bofangqiCanvas.SetActive (false);
			GameObject.Find("/PlayControllerCanvas_1/bofangqiCanvas").GetComponent<Canvas> ().enabled=false;
			GameObject.Find("/PlayControllerCanvas_1/buttonCanvas").GetComponent<Canvas> ().enabled=false;
			GameObject.Find("/PlayControllerCanvas/text-title").GetComponent<Text> ().enabled=false;
			gvr.SetActive (false);

			EventSystem.transform.GetComponent<GazeInputModule> ().enabled=false;

			SwitchFull.SetActive (false);
			Full.SetActive (true);
			int num=FindKey (srcMedia.m_VideoPath, C.playLists);
			ShowTitleFull (C.playTitleLists [num]);

			Image _begin = beginFull.GetComponent<Image> ();
			Image _pause = pauseFull.GetComponent<Image> ();

			if (variable.isPlay) {
				
				_begin.enabled = false;
				_pause.enabled = true;
			} else {
				
				_begin.enabled = true;
				_pause.enabled = false;
			}


			//全屏点赞
			if (C.playFlagLists [num] == "LOCAL") {
				likeFull.SetActive (false);
				shareFull.SetActive (false);
			} else {
				likeFull.SetActive (true);
				shareFull.SetActive (true);
			}

		}

		public void L(string str)
		{

			Debug.Log (str);

		}
		public void PlayByIndex(string position){
			int index;
			// An unparsable position leaves index at 0 and opens the first item; an index outside
			// the list throws.
			int.TryParse (position, out index);
			srcMedia.OpenVideoFromFile (MediaPlayer.FileLocation.AbsolutePathOrURL, C.playLists[index], true);
			titleText=C.playTitleLists[index];
		}
		public void SetPlayIndexToAndroid(){
			// Sends the current playlist index, found by path, to the Android activity as a
			// string.
			int index =FindKey(srcMedia.m_VideoPath,C.playLists);
			AndroidJavaClass jcl = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jcl.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("setPlayIndex",index.ToString ());
		}
		public void share(){
			AndroidJavaClass jcl = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jcl.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("share");

		}
		public void collect(){
			// Sends the index first so the activity knows which item to collect.
			SetPlayIndexToAndroid ();
			AndroidJavaClass jcl = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jcl.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("collect");
		}
		public void IsCollect(){
			AndroidJavaClass jcl = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jcl.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("isCollect");
		}
		public void PlayEvent(){
			AndroidJavaClass jcl = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jcl.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("playEvent");
		}
		public void LikeImageColorRed(){
			// Called with LikeImageColorGray to show like state in the icon color and isLikeFlag.
			likeFull.transform.GetComponent<Image> ().color=Color.red;
			isLikeFlag = true;
		}
		public void LikeImageColorGray(){
			likeFull.transform.GetComponent<Image> ().color=Color.white;
			isLikeFlag = false;
		}
	}
}
