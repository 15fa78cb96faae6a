/*
 * Tracks ledge triggers around the character and drives a climb. Ledges stay in a list while their
 * triggers overlap. Each frame, Update picks the nearest ledge that is above the character.
 * Releasing X fires the Climb trigger, and while the Climbing state plays, root motion is matched
 * to that ledge's transform.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using System.Collections.Generic;

public class LedgeCalc : MonoBehaviour 
{
    private const string LEDGE_TAG = "Ledge";

    private Transform _closestLedge;

    [SerializeField]
    private ThirdPersonCharacter _tps;
    [SerializeField]
    private ThirdPersonUserControl _controls;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private AvatarTarget _at;

    private List<Transform> _cachedLedges = new List<Transform>();

    void OnTriggerEnter(Collider c)
    {
        // The Contains check keeps each ledge transform in the list only once, so the single
        // Remove in OnTriggerExit clears it completely.
        if (c.CompareTag(LEDGE_TAG) && !_cachedLedges.Contains(c.transform))
        {
            _cachedLedges.Add(c.transform);
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (!c.CompareTag(LEDGE_TAG))
            return;

        _cachedLedges.Remove(c.transform);
    }

    void Update()
    {
        if (_cachedLedges.Count > 0)
        {
            // Debug rays only.
            for (int i = 0; i < _cachedLedges.Count; i++)
            {
                Transform ledge = _cachedLedges[i];
                Vector3 direction = (ledge.position - transform.position).normalized;

                Debug.DrawRay(transform.position + Vector3.up * 1.5f, direction, Color.green);
            }
        }

        Transform closest = GetClosestLedge();
        if (_closestLedge != closest)
            _closestLedge = closest;

        if (_closestLedge == null || _animator == null)
            return;

        // A ledge at or below the character's own height is not a climb target.
        if (_closestLedge.transform.position.y <= transform.position.y )
            return;

        if (Input.GetKeyUp(KeyCode.X))
        {
            _animator.SetTrigger("Climb");
        }
        // Matching starts only once the transition into the Climbing state on layer 0 has
        // finished. It runs between the normalized times read from the ClimbMatchStart and
        // ClimbMatchEnd animator floats.
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Climbing") &&
                !_animator.IsInTransition(0))
        {
            _animator.applyRootMotion = true;
            Debug.Log("matching");
            // The weight mask matches position on all three axes and gives rotation a weight of
            // zero.
            _animator.MatchTarget(_closestLedge.position, _closestLedge.rotation, _at,
                new MatchTargetWeightMask(Vector3.one, 0f),
                _animator.GetFloat("ClimbMatchStart"), _animator.GetFloat("ClimbMatchEnd"));
        }
    }

    /// <summary>
    /// Returns null when no ledges are cached. Otherwise it returns the ledge at the smallest
    /// straight-line distance, and on a tie the earlier entry in the list wins.
    /// </summary>
    Transform GetClosestLedge()
    {
        List<Transform> ledges = new List<Transform>(_cachedLedges);

        Transform closest = null;
        float dist = Mathf.Infinity;
        foreach (Transform ledge in ledges)
        {
            float lDist = Vector3.Distance(transform.position, ledge.position);

            if (lDist < dist)
            {
                dist = lDist;
                closest = ledge;
            }
        }
        return closest;
    }

}
