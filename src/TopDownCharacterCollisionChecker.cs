/*
 * Handles the character's trigger contacts. Room collectibles are hidden, so they cannot fire
 * again, and add collect progress. Any collider carrying a camera trigger also sets the camera
 * angle, and both checks run independently on the same collider.
 */
using UnityEngine;
using Zenject;
using Games;
using Games.TopDown;
using Games.Runner;

public class TopDownCharacterCollisionChecker : MonoBehaviour
{
    [Inject]
    private RunnerBaseGameController _gameController;
    [Inject]
    private ITopDownCharacterController _characterController;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "CollectedItem")
        {
            var item = other.gameObject.GetComponent<RoomCollectedItemController>();

            if (item != null && item.ItemType == CollectedItemType.RoomCollectItem)
            {
                other.gameObject.SetActive(false);
                _gameController.AddProgress(WinConditionType.CollectItemInRoom);
            }
        }

        var cameraPositionTrigger = other.GetComponent<CameraPositionTrigger>();
        if (cameraPositionTrigger != null)
        {
            _characterController.SetCameraAngle(cameraPositionTrigger.CameraAngle);
        }
    }
}
