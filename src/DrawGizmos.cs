/*
 * Draws a sphere gizmo of the set colour and radius at this object's position in the editor.
 */
using UnityEngine;

public class DrawGizmos : MonoBehaviour
{
    [SerializeField]
    private Color c;

    [SerializeField]
    private float size;

    private void OnDrawGizmos()
    {
        Gizmos.color = c;
        Gizmos.DrawSphere(transform.position, size);
    }
}
