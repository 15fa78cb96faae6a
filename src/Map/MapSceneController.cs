using UnityEngine;

namespace Map
{
    /// <summary>
    /// The map scene's controller; MapInstaller binds the scene's instance.
    /// </summary>
    public class MapSceneController : MonoBehaviour
    {
    }
}
