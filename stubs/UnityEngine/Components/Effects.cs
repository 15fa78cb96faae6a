// Stand-in for UnityEngine.ParticleSystem, AudioSource, Renderer/MeshRenderer and Material: state only; a playing AudioSource shows its clip and volume in the screen dump.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        /// <summary>
        /// Stays true until Stop; in Unity a non-looping system stops by itself once its duration
        /// ends and its particles die.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play() => Play(true);
        public void Play(bool withChildren) => Set(true, withChildren);
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => Set(false, withChildren);

        private void Set(bool playing, bool withChildren)
        {
            isPlaying = playing;
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                {
                    child.isPlaying = playing;
                }
            }
        }
    }

    // Plays for the clip's length in real (unscaled) time; a looping source plays until stopped.
    public class AudioSource : Behaviour, StandIn.IVisible
    {
        private bool _playing;
        private float _startedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }

        public bool isPlaying =>
            _playing && clip != null && (loop || Time.realtimeSinceStartup - _startedAt < clip.length);

        public void Play()
        {
            _playing = true;
            _startedAt = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            _playing = false;
        }

        public string Describe() => isPlaying ? FormattableString.Invariant($"sound {clip.name} {volume:0.##}") : null;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value) => _offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => _offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
        public void SetTextureScale(string name, Vector2 value) => _scales[name] = value;
        public Vector2 GetTextureScale(string name) => _scales.TryGetValue(name, out Vector2 v) ? v : Vector2.one;
    }

    public class Renderer : Component
    {
        [SerializeField]
        private Material _material;

        public Material material
        {
            // First read makes a blank Material, reused after; Unity instead copies the renderer's
            // shared material.
            get => _material ?? (_material = new Material());
            set => _material = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
