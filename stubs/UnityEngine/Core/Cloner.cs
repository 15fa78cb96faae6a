// Stand-in for Unity's Instantiate: copies a hierarchy's objects and serialized fields, remapping inner references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly object Skip = new object();

        public static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            using (Engine.HoldAwake())
            {
                Transform t = CopyTree(source, map).transform;
                t.gameObject.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
                    CopyFields(pair.Key, pair.Value, map);
                if (parent != null)
                    t.SetParent(parent, false);
                if (parent == null || worldStays)
                {
                    t.position = position ?? source.transform.position;
                    t.rotation = rotation ?? source.transform.rotation;
                }
            }
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            Transform from = source.transform;
            var go = new GameObject(source.name) { tag = source.tag, _activeSelf = source._activeSelf };
            map[source] = go;
            map[from] = go.transform;
            go.transform.localPosition = from.localPosition;
            go.transform.localRotation = from.localRotation;
            go.transform.localScale = from.localScale;
            foreach (Component c in source._components.Where(c => !(c is Transform)))
            {
                Component copy = go.Add(c.GetType());
                map[c] = copy;
                if (c is Behaviour b)
                    ((Behaviour)copy)._enabled = b._enabled;
            }
            foreach (Transform child in from._children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        internal static bool IsBase(Type t) => t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component)
            || t == typeof(ScriptableObject) || t == typeof(Object) || t == typeof(object) || t == typeof(ValueType);

        // Unity's serialized fields: public or [SerializeField], not readonly or [NonSerialized]; stand-ins keep all their fields.
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; !IsBase(t); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Cloner).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (f.IsPublic || stub || f.IsDefined(typeof(SerializeField), false)))
                        yield return f;
                }
            }
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object value = Copy(f.GetValue(from), map);
                if (value != Skip)
                    f.SetValue(to, value);
            }
        }

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            Type t = value?.GetType();
            // A null field of a serializable class stays null here. Unity's serializer gives the
            // clone a new instance instead.
            if (value == null || t.IsPrimitive || t.IsEnum || value is string)
                return value;
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                object[] items = ((IEnumerable)value).Cast<object>().Select(x => Copy(x, map)).ToArray();
                if (items.Contains(Skip))
                    return Skip;
                if (value is Array)
                {
                    Array array = Array.CreateInstance(t.GetElementType(), items.Length);
                    Array.Copy(items, array, items.Length);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in items)
                    list.Add(item);
                return list;
            }
            if (t.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(t))
                return Skip;
            if (!t.IsDefined(typeof(SerializableAttribute), false))
                return t.IsValueType ? value : Skip;
            object copy = Activator.CreateInstance(t, true);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
