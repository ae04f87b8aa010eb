// A plain stand-in for the AVPro Video plug-in's MediaPlayer: nothing is fetched or decoded; the clip's time runs with frame time.
using System;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo {
    public class MediaPlayerEvent {
        public enum EventType { ReadyToPlay, Started, FirstFrameReady, MetaDataReady, FinishedPlaying, Closing, Error }

        Action<MediaPlayer, EventType> listeners;

        public void AddListener(Action<MediaPlayer, EventType> call) {
            listeners += call;
        }

        internal void Invoke(MediaPlayer player, EventType type) {
            listeners?.Invoke(player, type);
        }
    }

    /// <summary>Control and Info are the player itself. Every clip lasts clipLengthMs.</summary>
    public class MediaPlayer : MonoBehaviour {
        public enum FileLocation { AbsolutePathOrURL }

        public static float clipLengthMs = 60000;
        public string m_VideoPath;
        public readonly MediaPlayerEvent Events = new MediaPlayerEvent();
        bool playing;
        float timeMs;
        float volume = 1;

        public MediaPlayer Control => this;
        public MediaPlayer Info => this;

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true) {
            m_VideoPath = path;
            timeMs = 0;
            playing = false;
            // These events fire inside the call in this stub, while AVPro opens media
            // asynchronously and raises ReadyToPlay and Started later.
            Events.Invoke(this, MediaPlayerEvent.EventType.ReadyToPlay);
            if (autoPlay) {
                Play();
            }
            return true;
        }

        public void Play() {
            if (!playing) {
                playing = true;
                Events.Invoke(this, MediaPlayerEvent.EventType.Started);
            }
        }

        public void Pause() {
            playing = false;
        }

        public bool IsPlaying() {
            return playing;
        }

        public float GetCurrentTimeMs() {
            return timeMs;
        }

        public float GetDurationMs() {
            return m_VideoPath == null ? 0 : clipLengthMs;
        }

        public void Seek(float timeMs) {
            this.timeMs = timeMs;
        }

        public void SetVolume(float volume) {
            this.volume = volume;
        }

        public float GetVolume() {
            return volume;
        }

        void Update() {
            if (playing) {
                timeMs = Math.Min(timeMs + Time.deltaTime * 1000, clipLengthMs);
                if (timeMs >= clipLengthMs) {
                    playing = false;
                    Events.Invoke(this, MediaPlayerEvent.EventType.FinishedPlaying);
                }
            }
        }

        public override string ToString() {
            return $"MediaPlayer path {m_VideoPath} time {timeMs} ms length {GetDurationMs()} ms playing {playing} volume {volume}";
        }
    }
}
