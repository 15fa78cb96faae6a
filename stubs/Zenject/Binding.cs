// Stand-in for Zenject: one binding (contract, id, provider, scope) and its fluent chain as the installers call it.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class Binding
    {
        private readonly DiContainer _container;
        private Type _concrete;
        private Func<object> _provider;
        private bool _single;
        private bool _hasInstance;
        private object _instance;

        internal Binding(DiContainer container, Type contract)
        {
            _container = container;
            Contract = contract;
        }

        internal Type Contract { get; }

        internal object Id { get; private set; }

        private Type Concrete => _concrete ?? Contract;

        public Binding To<TConcrete>()
        {
            _concrete = typeof(TConcrete);
            return this;
        }

        public Binding WithId(object id)
        {
            Id = id;
            return this;
        }

        public Binding FromNew()
        {
            return this;
        }

        public Binding FromInstance(object instance)
        {
            _instance = instance;
            _hasInstance = true;
            return this;
        }

        public Binding FromComponentInNewPrefab(Object prefab)
        {
            _provider = () => NewPrefab(prefab);
            return this;
        }

        public Binding FromComponentInNewPrefabResource(string resourcePath)
        {
            _provider = () => NewPrefab(Resources.Load<GameObject>(resourcePath));
            return this;
        }

        public Binding FromScriptableObjectResource(string resourcePath)
        {
            _provider = () =>
            {
                object asset = Resources.Load(resourcePath, Concrete);
                _container.Inject(asset);
                return asset;
            };
            return this;
        }

        public Binding AsSingle()
        {
            _single = true;
            return this;
        }

        internal bool Matches(Type contract, object id)
        {
            return Contract == contract && Equals(Id, id);
        }

        internal object GetInstance()
        {
            if (_hasInstance)
            {
                return _instance;
            }
            List<object> args = new List<object>();
            object made = _provider != null ? _provider() : _container.Construct(Concrete, args);
            if (_single)
            {
                // Kept before its fields are filled, so singletons may refer to each other.
                _instance = made;
                _hasInstance = true;
            }
            if (_provider == null)
            {
                _container.Inject(made, args);
            }
            return made;
        }

        private object NewPrefab(Object prefab)
        {
            GameObject clone;
            object component = _container.InstantiatePrefab(prefab, null, Concrete, null, out clone);
            if (_container.ParentContainer == null)
            {
                Object.DontDestroyOnLoad(clone);
            }
            return component;
        }
    }
}
