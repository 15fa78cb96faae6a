// Stand-in for UnityEngine.Object: names, Unity's fake null, Destroy, Instantiate and FindObjectOfType.
using System;
using System.Linq;
using StandIn;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool _destroyed;

        public string name { get => GetName(); set => SetName(value); }

        internal virtual string GetName() => _name;

        internal virtual void SetName(string value) => _name = value;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && _destroyed);

        public override int GetHashCode() => base.GetHashCode();

        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o._destroyed;

        /// <summary>
        /// Both Destroy forms and the asset flag reach one Engine.Destroy; Unity delays Destroy
        /// past the current Update loop and refuses assets unless the flag is true.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DestroyImmediate(Object obj) => Engine.Destroy(obj);

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.Destroy(obj);

        /// <summary>
        /// A child moves its whole root tree; Unity accepts only root objects and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) =>
            (target as GameObject ?? (target as Component)?.gameObject)?.transform.root.gameObject.MoveToScene(SceneManager.DontDestroy);

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, true, null, null);

        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Cloner.Clone(original, null, true, position, rotation);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type) => Engine.Live().Where(go => go.activeInHierarchy)
            .SelectMany(go => new Object[] { go }.Concat(go._components)).Where(type.IsInstanceOfType).ToArray();
    }
}
