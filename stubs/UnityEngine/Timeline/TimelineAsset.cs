// Stand-in for UnityEngine.Timeline.TimelineAsset: a playable asset with only a duration (tracks are not rebuilt).
using System;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class TimelineAsset : PlayableAsset
    {
        // Seconds; set by the "duration" field of the JSON asset.
        [SerializeField]
        private new double duration;

        protected override double GetDuration() => duration;
    }
}
