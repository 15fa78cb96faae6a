// Stand-in for Unity's asset classes: ScriptableObject, TextAsset and AudioClip (a silent clip with a length).
using System;
using StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Engine.Call(so, "Awake");
            Engine.Call(so, "OnEnable");
            return so;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }

        public override string ToString() => text;
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// A clip holds only this length, no samples; Unity clips carry audio data.
        /// </summary>
        public float length { get; internal set; }
    }
}
