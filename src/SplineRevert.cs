/*
 * Reverses the node order of the spline on the same object once on start, edit mode included, then
 * removes itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SplineRevert : MonoBehaviour
{
   void Start()
   {
       Spline spline = GetComponent<Spline>();        
       spline.splineNodesArray.Reverse();
       DestroyImmediate(this, true);
   }		
}
