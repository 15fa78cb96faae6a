using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RootMotion.FinalIK;

public class DummyBall : MonoBehaviour
{
    [SerializeField]
    private InteractionObject _interactionObj;

    [SerializeField]
    private OffsetPose _pose;

    [SerializeField]
    private InteractionObjTest _test;

    private float _holdWeight;
    private FullBodyBipedIK _ik;

    [SerializeField]
    private Rigidbody _rb;

    [SerializeField]
    private Collider _c;

    // Begin pick up sequence called from OnPickUp event
    private IEnumerator OnPickUp()
    {
        if(_test != null)
            _test.Picked(gameObject);
        // The collider stays off while held; Drop turns it back on.
        _c.enabled = false;
        // LateUpdate does nothing until this is set, so the interaction system needs a
        // FullBodyBipedIK.
        _ik = _interactionObj.lastUsedInteractionSystem.GetComponent<FullBodyBipedIK>();

        // Weight rises from 0 to about 1 over roughly one second, one step per frame.
        while (_holdWeight < 1)
        {
            _holdWeight += Time.deltaTime;
            yield return null;
        }
    }

    // Calculate the position of the ball based on user's hand bones and offset pose
    void LateUpdate()
    {
        if (_ik == null)
            return;

        // Runs after animation, so the pose uses this frame's solver and the current weight.
        _pose.Apply(_ik.solver, _holdWeight, _ik.transform.rotation);
    }


    // Begin drop sequence called from Drop event
    private IEnumerator Drop()
    {
        if (_rb != null)
            _rb.isKinematic = false;
        _c.enabled = true;
        _rb.transform.SetParent(null);

        // _ik stays set, so LateUpdate keeps applying the pose as the weight fades to about 0.
        while (_holdWeight > 0)
        {
            _holdWeight -= Time.deltaTime;
            yield return null;
        }
    }
}
