/*
 * Pressing Z fires the "Climb" trigger; while the base layer plays Climbing and is not
 * transitioning, the left hand is matched to the target over a normalized time window read from
 * two animator float parameters.
 */
using UnityEngine;

public class MatchTarget : MonoBehaviour {

    [SerializeField]
    private Transform _target;

    [SerializeField]
    private Animator _animator;

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Z))
            _animator.SetTrigger("Climb");

        //test for playing animation
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Climbing") && !_animator.IsInTransition(0))
        {
            Debug.Log("matching");

            _animator.MatchTarget(
                _target.position,
                _target.rotation,
                AvatarTarget.LeftHand,
                new MatchTargetWeightMask(Vector3.one, 0),
                _animator.GetFloat("ClimbMatchStart"),
                _animator.GetFloat("ClimbMatchEnd"));
        }
    }
}
