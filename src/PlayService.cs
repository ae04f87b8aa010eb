/*
 * Every call goes through mediaPlayer, so Init must run first. SetPlayLists parses the host's JSON
 * array and opens entry 0 at once. OpenVideo sets videoSourceIndex and then opens that entry's url
 * with autoplay. Callbacks given to RegisterEventCallback receive only the event type, not the
 * player.
 */
using UnityEngine;
using System;
using LitJson;
using RenderHeads.Media.AVProVideo;

/// <summary>
/// The panel player's playback: the scene's "MediaPlayer" and the host's play list of {title, url}.
/// </summary>
public class PlayService {
    public MediaPlayer mediaPlayer;
    public JsonData videoSource;
    public int videoSourceIndex;

    public void Init() {
        mediaPlayer = GameObject.Find("MediaPlayer").GetComponent<MediaPlayer>();
    }

    public void SetPlayLists(string json) {
        videoSource = JsonMapper.ToObject(json);
        OpenVideo(0);
    }

    public void RegisterEventCallback(Action<MediaPlayerEvent.EventType> callback) {
        mediaPlayer.Events.AddListener((player, type) => callback(type));
    }

    public bool IsVideoPlaying() {
        return mediaPlayer.Control.IsPlaying();
    }

    public float GetCurrentTimeMs() {
        return mediaPlayer.Control.GetCurrentTimeMs();
    }

    public float GetDurationMs() {
        return mediaPlayer.Info.GetDurationMs();
    }

    public void PlayVideo() {
        mediaPlayer.Control.Play();
    }

    public void PauseVideo() {
        mediaPlayer.Control.Pause();
    }

    public void Seek(float ms) {
        mediaPlayer.Control.Seek(ms);
    }

    // At the ends of the list the index stays and nothing is opened.
    public void NextVideo() {
        // Before SetPlayLists, videoSource is null and this throws. With three entries at index 2,
        // nothing happens.
        if (videoSourceIndex < videoSource.Count - 1) {
            OpenVideo(videoSourceIndex + 1);
        }
    }

    public void PrevVideo() {
        if (videoSourceIndex > 0) {
            OpenVideo(videoSourceIndex - 1);
        }
    }

    public void SeekVideo(float percent) {
        // percent runs from 0 to 100 of the duration, so 50 of a 60000 ms clip seeks to 30000 ms.
        Seek(percent * GetDurationMs() / 100);
    }

    public void SoundActive(GameObject group) {
        // This only toggles the group's visibility and does not change the volume.
        group.SetActive(!group.activeSelf);
    }

    // level 1..10
    public void SetSoundVolume(int level) {
        // Dividing by 10f avoids integer division, so level 5 gives 0.5 and level 10 gives 1.
        mediaPlayer.Control.SetVolume(level / 10f);
    }

    private void OpenVideo(int index) {
        videoSourceIndex = index;
        mediaPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, videoSource[index]["url"].ToString(), true);
    }
}
