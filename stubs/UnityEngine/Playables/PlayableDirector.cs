// Stand-in for UnityEngine.Playables: a director plays its asset for the asset's duration, advanced by frames.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused = 0,
        Playing = 1
    }

    public class PlayableAsset : ScriptableObject
    {
        public double duration => GetDuration();

        protected virtual double GetDuration() => 0d;

        internal virtual IEnumerable<string> ActiveTracks(double time) => new string[0];
    }

    public class PlayableDirector : Behaviour
    {
        private static readonly List<PlayableDirector> _playing = new List<PlayableDirector>();

        [SerializeField]
        private PlayableAsset _playableAsset;

        // The scene objects the asset's tracks are bound to (Unity's scene bindings), matched by name.
        [SerializeField]
        private List<GameObject> _bindings = new List<GameObject>();

        static PlayableDirector()
        {
            StandIn.Engine.Updated += Step;
            StandIn.Engine.Resetting += _playing.Clear;
        }

        public event Action<PlayableDirector> stopped;

        public PlayState state { get; private set; }
        public double time { get; set; }
        public double duration => _playableAsset != null ? _playableAsset.duration : 0d;

        // With no asset nothing plays (state stays Paused).
        public void Play()
        {
            if (_playableAsset == null)
            {
                return;
            }
            time = 0d;
            state = PlayState.Playing;
            if (!_playing.Contains(this))
            {
                _playing.Add(this);
            }
        }

        public void Play(PlayableAsset asset)
        {
            _playableAsset = asset;
            Play();
        }

        public void Stop()
        {
            bool wasPlaying = state == PlayState.Playing;
            state = PlayState.Paused;
            time = 0d;
            _playing.Remove(this);
            if (wasPlaying)
            {
                stopped?.Invoke(this);
            }
        }

        private static void Step()
        {
            foreach (PlayableDirector director in _playing.ToArray())
            {
                if (director == null)
                {
                    _playing.Remove(director);
                }
                else if (director.isActiveAndEnabled)
                {
                    director.time += Time.deltaTime;
                    // Bound objects are only ever activated, by name; unlike Unity's activation
                    // tracks, they are not deactivated when their clip ends.
                    foreach (string track in director._playableAsset.ActiveTracks(director.time))
                    {
                        director._bindings.Find(b => b != null && b.name == track)?.SetActive(true);
                    }
                    if (director.time >= director.duration)
                    {
                        director.Stop();
                    }
                }
            }
        }
    }
}
