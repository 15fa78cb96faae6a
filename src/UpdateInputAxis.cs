/*
 * Sets a named virtual axis to a fixed value every frame and unregisters that axis when this
 * component is destroyed.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class UpdateInputAxis : MonoBehaviour
{
    [SerializeField]
    private string _axisName;

    [SerializeField]
    private float _axisValue = 1;

    private void Update()
    {
        CrossPlatformInputManager.SetAxis(_axisName, _axisValue);
    }

    void OnDestroy()
    {
        CrossPlatformInputManager.UnRegisterVirtualAxis(_axisName);
    }
}
