/*
 * Serializable inspector data that pairs a door part transform with a show position and a hide
 * position, all exposed as read-only properties.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadscreenDoorPartData
{
    [SerializeField]
    private Transform _part;
    [SerializeField]
    private Vector3 _showWp;
    [SerializeField]
    private Vector3 _hideWp;

    public Transform Part { get { return _part; } }
    public Vector3 ShowWp { get { return _showWp; } }
    public Vector3 HideWp { get { return _hideWp; } }
}
