// Stand-in for Zenject: the container; resolves bindings up the parent chain, injects members and builds classes and prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class DiContainer
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, List<MemberInfo>> _injectables = new Dictionary<Type, List<MemberInfo>>();
        private readonly List<Binding> _bindings = new List<Binding>();

        public DiContainer()
        {
        }

        public DiContainer(DiContainer parentContainer)
        {
            ParentContainer = parentContainer;
        }

        public DiContainer ParentContainer { get; }

        public Binding Bind<TContract>()
        {
            return Bind(typeof(TContract));
        }

        public Binding Bind(Type contractType)
        {
            Binding binding = new Binding(this, contractType);
            _bindings.Add(binding);
            return binding;
        }

        public Binding BindInstance<TContract>(TContract instance)
        {
            return Bind(typeof(TContract)).FromInstance(instance);
        }

        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(typeof(TContract), null, false);
        }

        public TContract TryResolve<TContract>() where TContract : class
        {
            return (TContract)Resolve(typeof(TContract), null, true);
        }

        public void Inject(object injectable)
        {
            Inject(injectable, new List<object>());
        }

        public T Instantiate<T>()
        {
            return Instantiate<T>(null);
        }

        public T Instantiate<T>(IEnumerable<object> extraArgs)
        {
            List<object> args = ArgList(extraArgs);
            object made = Construct(typeof(T), args);
            Inject(made, args);
            return (T)made;
        }

        public GameObject InstantiatePrefab(Object prefab, Transform parentTransform = null)
        {
            GameObject clone;
            InstantiatePrefab(prefab, parentTransform, null, null, out clone);
            return clone;
        }

        public T InstantiatePrefabForComponent<T>(Object prefab, Transform parentTransform = null, IEnumerable<object> extraArgs = null)
        {
            GameObject clone;
            return (T)InstantiatePrefab(prefab, parentTransform, typeof(T), extraArgs, out clone);
        }

        public T InstantiatePrefabResourceForComponent<T>(string resourcePath, Transform parentTransform, IEnumerable<object> extraArgs)
        {
            return InstantiatePrefabForComponent<T>(Resources.Load<GameObject>(resourcePath), parentTransform, extraArgs);
        }

        /// <summary>Clones the prefab and injects every component of the clone (extra args go to the first
        /// component of type <paramref name="componentType"/>) before any of them wakes.</summary>
        internal object InstantiatePrefab(Object prefab, Transform parent, Type componentType, IEnumerable<object> extraArgs, out GameObject clone)
        {
            GameObject original = prefab is Component component ? component.gameObject : (GameObject)prefab;
            using (Engine.HoldAwake())
            {
                clone = parent == null ? Object.Instantiate(original) : Object.Instantiate(original, parent);
                Component[] components = clone.GetComponentsInChildren<Component>(true);
                // With no component of that type on the clone, target stays null and the call
                // returns null, unlike Zenject's InstantiatePrefabForComponent, which throws.
                Component target = componentType == null ? null : components.FirstOrDefault(componentType.IsInstanceOfType);
                foreach (Component each in components)
                {
                    Inject(each, each == target ? ArgList(extraArgs) : new List<object>());
                }
                return target;
            }
        }

        internal void Install(IEnumerable<MonoInstaller> installers)
        {
            foreach (MonoInstaller installer in installers.Where(i => i != null).ToList())
            {
                Inject(installer);
                installer.InstallBindings();
            }
        }

        internal void InitializeAll()
        {
            foreach (Binding binding in _bindings.Where(b => b.Contract == typeof(IInitializable)).ToList())
            {
                ((IInitializable)binding.GetInstance()).Initialize();
            }
        }

        internal object Construct(Type type, List<object> args)
        {
            ConstructorInfo ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .OrderByDescending(c => c.IsDefined(typeof(InjectAttributeBase), false))
                .ThenByDescending(c => c.IsPublic)
                .ThenBy(c => c.GetParameters().Length)
                .FirstOrDefault();
            return ctor == null ? Activator.CreateInstance(type) : ctor.Invoke(Values(ctor.GetParameters(), args));
        }

        internal void Inject(object target, List<object> args)
        {
            foreach (MemberInfo member in Injectables(target.GetType()))
            {
                if (member is MethodInfo method)
                {
                    method.Invoke(target, Values(method.GetParameters(), args));
                    continue;
                }
                InjectAttributeBase attribute = member.GetCustomAttribute<InjectAttributeBase>(false);
                Type type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
                object value;
                if (!TryValue(type, attribute.Id, args, out value))
                {
                    if (attribute.Optional)
                    {
                        continue;
                    }
                    throw Unresolved(type, attribute.Id, target.GetType());
                }
                if (member is FieldInfo field)
                {
                    field.SetValue(target, value);
                }
                else
                {
                    ((PropertyInfo)member).SetValue(target, value);
                }
            }
        }

        private object Resolve(Type type, object id, bool optional)
        {
            object value;
            if (TryValue(type, id, null, out value))
            {
                return value;
            }
            if (optional)
            {
                return null;
            }
            throw Unresolved(type, id, null);
        }

        /// <summary>An extra arg of the type (used once) first, then this container, then its parents.</summary>
        private bool TryValue(Type type, object id, List<object> args, out object value)
        {
            // Extra args still unused after injection are dropped without notice, unlike Zenject,
            // which throws when extra args passed to an injection go unused.
            int index = args == null || id != null ? -1 : args.FindIndex(type.IsInstanceOfType);
            if (index >= 0)
            {
                value = args[index];
                args.RemoveAt(index);
                return true;
            }
            if (type == typeof(DiContainer) && id == null)
            {
                value = this;
                return true;
            }
            for (DiContainer container = this; container != null; container = container.ParentContainer)
            {
                // When several bindings match in one container, the first one bound wins here;
                // Zenject throws on multiple matches at the same container level.
                Binding binding = container._bindings.FirstOrDefault(b => b.Matches(type, id));
                if (binding != null)
                {
                    value = binding.GetInstance();
                    return true;
                }
            }
            value = null;
            return false;
        }

        private object[] Values(ParameterInfo[] parameters, List<object> args)
        {
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo parameter = parameters[i];
                InjectAttributeBase attribute = parameter.GetCustomAttribute<InjectAttributeBase>(false);
                object id = attribute == null ? null : attribute.Id;
                if (TryValue(parameter.ParameterType, id, args, out values[i]))
                {
                    continue;
                }
                if (parameter.HasDefaultValue)
                {
                    values[i] = parameter.DefaultValue;
                }
                else if (attribute == null || !attribute.Optional)
                {
                    throw Unresolved(parameter.ParameterType, id, parameter.Member.DeclaringType);
                }
                else if (parameter.ParameterType.IsValueType)
                {
                    values[i] = Activator.CreateInstance(parameter.ParameterType);
                }
            }
            return values;
        }

        private static List<object> ArgList(IEnumerable<object> extraArgs)
        {
            return extraArgs == null ? new List<object>() : extraArgs.Where(a => a != null).ToList();
        }

        /// <summary>[Inject] fields and properties, then [Inject] methods, base classes first; private ones of
        /// every class in the chain.</summary>
        private static List<MemberInfo> Injectables(Type type)
        {
            List<MemberInfo> members;
            if (_injectables.TryGetValue(type, out members))
            {
                return members;
            }
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null; t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            List<MemberInfo> methods = new List<MemberInfo>();
            members = new List<MemberInfo>();
            foreach (Type t in chain)
            {
                members.AddRange(t.GetFields(Declared).Where(m => m.IsDefined(typeof(InjectAttributeBase), false)));
                members.AddRange(t.GetProperties(Declared).Where(m => m.CanWrite && m.IsDefined(typeof(InjectAttributeBase), false)));
                methods.AddRange(t.GetMethods(Declared).Where(m => m.IsDefined(typeof(InjectAttributeBase), false)));
            }
            members.AddRange(methods);
            _injectables[type] = members;
            return members;
        }

        private static Exception Unresolved(Type type, object id, Type into)
        {
            // Failures surface as InvalidOperationException here, whereas Zenject throws its own
            // ZenjectException type.
            return new InvalidOperationException("Zenject: unable to resolve '" + type.Name + "'" + (id == null ? "" : " with id '" + id + "'")
                + (into == null ? "" : " while injecting into '" + into.Name + "'"));
        }
    }
}
