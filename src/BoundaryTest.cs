/*
 * Each physics step, casts a 2-unit ray forward from this object, then a 2-unit ray straight down
 * from 1.5 units above a point just ahead; the visual goes to the forward hit's x and z at the
 * ground hit's height.
 */
using UnityEngine;

public class BoundaryTest : MonoBehaviour
{
    [SerializeField]
    private Transform _visual;

    [SerializeField]
    private float _fwdOffset = 0.1f;

    private void FixedUpdate()
    {
        RaycastHit hit;
        Ray headRay = new Ray(transform.position, transform.forward);
        Ray groundRay = new Ray(transform.position + transform.forward * _fwdOffset + Vector3.up * 1.5f, Vector3.down);

        Debug.DrawRay(groundRay.origin, groundRay.direction, Color.red);
        Debug.DrawRay(headRay.origin, headRay.direction, Color.red);

        // Both casts must hit, otherwise the visual keeps its last position.
        if (Physics.Raycast(headRay, out hit, 2))
        {
            Vector3 point = hit.point;

            if (Physics.Raycast(groundRay, out hit, 2))
            {
                Vector3 groundPoint = hit.point;

                _visual.transform.position = new Vector3(point.x, groundPoint.y, point.z);
            }
        }
    }
}
