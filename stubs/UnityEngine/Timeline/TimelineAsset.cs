// Stand-in for UnityEngine.Timeline.TimelineAsset: a playable asset with a duration and activation tracks (other tracks are not rebuilt).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class TimelineAsset : PlayableAsset
    {
        // Seconds; set by the "duration" field of the JSON asset.
        [SerializeField]
        private new double duration;

        // Activation tracks: from its start time a clip activates the director's binding named as its track.
        [SerializeField]
        private List<ActivationClip> activations = new List<ActivationClip>();

        protected override double GetDuration() => duration;

        internal override IEnumerable<string> ActiveTracks(double time) => activations.Where(a => time >= a.start).Select(a => a.track);
    }

    [Serializable]
    public class ActivationClip
    {
        public string track;
        public double start;
    }
}
