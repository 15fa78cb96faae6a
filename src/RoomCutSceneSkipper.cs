/*
 * Button that passes presses to the cutscene controller's SkipCutScene, only while the local allow
 * flag is set.
 */
using UnityEngine;

public class RoomCutSceneSkipper : AbstractButton
{
	[SerializeField]
	private RoomCutSceneController _cutSceneController;

	private bool _allowSkip = true;

	protected override void ButtonAction()
	{
        if (_allowSkip)
        {
            _cutSceneController.SkipCutScene();
        }
	}
}
