// Stand-in for UnityEngine.GameObject: active flags, tag, components, scene membership, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal readonly bool _asset = Engine.LoadingAsset > 0;
        internal bool _activeSelf = true;
        internal Scene _scene = SceneManager.Active;
        private Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            if (!_asset)
                Engine.Objects.Add(this);
            _transform = (Transform)Add(typeof(Transform));
        }

        public Transform transform => _transform;

        public GameObject gameObject => this;

        public string tag { get; set; } = "Untagged";

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (_transform?._parent == null || _transform._parent.gameObject.activeInHierarchy);

        public Scene scene => _scene;

        public bool CompareTag(string value) => tag == value;

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy)
                Engine.ActiveChanged(this, !was);
        }

        internal void MoveToScene(Scene scene)
        {
            _scene = scene;
            foreach (Transform child in _transform._children)
                child.gameObject.MoveToScene(scene);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && !needed.IsAbstract && GetComponent(needed) == null)
                        AddComponent(needed);
                }
            }
            return Add(type);
        }

        internal Component Add(Type type)
        {
            GameObject outer = Engine.Constructing;
            Engine.Constructing = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                Engine.Constructing = outer;
            }
            c._gameObject = this;
            _components.Add(c);
            if (!_asset)
            {
                Engine.Components.Add(c);
                Engine.Wake(c);
            }
            return c;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => _components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            found.AddRange(go._components.OfType<T>());
            foreach (Transform child in go._transform._children)
                Collect(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (Transform t = _transform; t != null; t = t._parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                    found.AddRange(t.gameObject._components.OfType<T>());
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, false, null);

        public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, true, value);

        /// <summary>
        /// The options are ignored, so RequireReceiver acts as the two-argument overload does; in
        /// Unity it logs an error when no component has the method.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options) => SendMessage(methodName, value);

        public static GameObject Find(string name) => Host.Find(name);

        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
    }
}
