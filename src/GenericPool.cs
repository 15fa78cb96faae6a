using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// Copies of one prefab, made through the container so they are injected. Copies are handed out
/// active and taken back inactive; an empty pool makes a new copy.
/// </summary>
public class GenericPool<T> where T : Component
{
    private readonly DiContainer _container;
    private readonly GameObject _prefab;
    private readonly Transform _parent;
    private readonly List<T> _freeObjects = new List<T>();
    private readonly List<T> _activeObjects = new List<T>();

    public GenericPool(DiContainer container, GameObject prefab, int initialCount, Transform parent)
    {
        _container = container;
        _prefab = prefab;
        _parent = parent;

        for (int i = 0; i < initialCount; i++)
        {
            _freeObjects.Add(CreateObject());
        }
    }

    private T CreateObject()
    {
        T obj = _container.InstantiatePrefabForComponent<T>(_prefab, _parent);
        obj.gameObject.SetActive(false);
        return obj;
    }

    public T GetObjectFromPool()
    {
        T obj;

        if (_freeObjects.Count > 0)
        {
            obj = _freeObjects[_freeObjects.Count - 1];
            _freeObjects.RemoveAt(_freeObjects.Count - 1);
        }
        else
        {
            obj = CreateObject();
        }

        _activeObjects.Add(obj);
        obj.gameObject.SetActive(true);
        return obj;
    }

    /// <summary>
    /// Safe to call from the object's own OnDisable: an object already inactive is only taken back.
    /// </summary>
    public void ReleaseObject(T obj)
    {
        if (!_activeObjects.Remove(obj))
        {
            return;
        }

        _freeObjects.Add(obj);

        if (obj.gameObject.activeInHierarchy)
        {
            obj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The prefab's own component, which the copies are made from.
    /// </summary>
    public T GetOrigin()
    {
        return _prefab.GetComponent<T>();
    }

    public List<T> GetAllActiveObjects()
    {
        return new List<T>(_activeObjects);
    }

    public bool IsObjectExistInPool(T obj)
    {
        return _activeObjects.Contains(obj) || _freeObjects.Contains(obj);
    }
}
