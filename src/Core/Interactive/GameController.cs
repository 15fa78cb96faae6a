namespace Core.Interactive
{
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Ends a level for RespawnInteraction: a fail restarts the scene, a completion is logged and
    /// ends the level, so later hits change nothing.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        private bool _levelEnded;

        public void CompleteLevel()
        {
            if (_levelEnded)
                return;

            _levelEnded = true;
            Debug.Log("Level complete");
        }

        public void FailLevel()
        {
            if (_levelEnded)
                return;

            _levelEnded = true;
            Debug.Log("Level failed");
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
