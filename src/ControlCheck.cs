/*
 * Keeps a static control-type index that survives scene loads; on start it enables the matching
 * control object and disables the one before it, while the "Next" button advances the index and
 * reloads a scene.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;

public class ControlCheck : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _controls;

    private static int _controlType;

    private void Start()
    {
        if(_controls != null && _controls.Length > _controlType)
        {
            // Only the previous entry is switched off; other entries stay as the scene set them.
            int prev = _controlType - 1;
            if(prev >= 0)
                _controls[prev].SetActive(false);
            _controls[_controlType].SetActive(true);
        }
    }

    void Update()
    {
        if (CrossPlatformInputManager.GetButtonUp("Next"))
        {
            _controlType++;
            // The index cycles 0, 1, 2, 0; type 2 loads scene 1 and the others load scene 0, so
            // from 1 a press gives 2 and loads scene 1.
            if (_controlType > 2)
                _controlType = 0;
            if (_controlType == 2)
                SceneManager.LoadScene(1);
            else
                SceneManager.LoadScene(0);
        }
    }
}
