/*
 * Drives pick-up and drop through an interaction system from the GUI pass: while a trigger is in
 * range it shows a prompt, and the "Use" button either starts the closest interaction or sends
 * "Drop" to the held object. The held object reports itself through Picked, which switches the
 * prompt.
 */
using UnityEngine;
using RootMotion.FinalIK;
using UnityStandardAssets.CrossPlatformInput;

public class InteractionObjTest : MonoBehaviour
{
    [SerializeField]
    private InteractionSystem _system;

    private bool _isPicked;

    private GameObject _pickedGo;

    void OnGUI()
    {
        // A value of -1 means no trigger is in range, so nothing is shown and input is ignored.
        int index = _system.GetClosestTriggerIndex();

        if (index == -1)
            return;

        if (!_isPicked)
        {
            GUI.Label(new Rect(0, 0, 100, 50), "Press E to interact");

            if(CrossPlatformInputManager.GetButtonUp("Use"))
                _system.TriggerInteraction(index);
        }
        else
        {
            GUI.Label(new Rect(0, 0, 100, 50), "Press E to drop");
            if (CrossPlatformInputManager.GetButtonUp("Use"))
            {
                if(_pickedGo != null)
                    _pickedGo.SendMessage("Drop");
                // The picked flag clears half a second after the drop message, so the drop prompt
                // stays until then.
                Invoke("ClearPicked", 0.5f);
            }
        }
    }

    void ClearPicked()
    {
        _isPicked = false;
    }

    public void Picked(GameObject go)
    {
        _isPicked = true;
        _pickedGo = go;
    }
}
