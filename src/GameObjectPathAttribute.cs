/*
 * Empty property attribute for marking serialized fields; it holds no data.
 */
using UnityEngine;

public class GameObjectPathAttribute : PropertyAttribute
{

}
