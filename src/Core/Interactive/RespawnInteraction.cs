/*
 * Reports this object's contacts to the level's outcome. Touching a damage-tagged trigger or
 * collider reports a failure, and entering a finish-tagged trigger reports completion. Both go
 * through whatever GameController is found in the scene.
 */
namespace Core.Interactive
{
    using UnityEngine;

    public class RespawnInteraction : MonoBehaviour 
	{
	  	private const string DAMAGE_TAG = "Damage";
        private const string FINISH_TAG = "Finish";

        private Rigidbody _cachedRigidbody;
		private Vector3 _startPos;  
    	private void Start()
    	{
    	    // Start requires a Rigidbody on the same object, because its position is read on the
    	    // next line.
    	    _cachedRigidbody = GetComponent<Rigidbody>();
    		_startPos = _cachedRigidbody.position;
    	}

    	private void OnTriggerEnter(Collider c)
    	{
    		if (c.CompareTag(DAMAGE_TAG))
    		{
    			Respawn();
    		}

            if (c.CompareTag(FINISH_TAG))
            {
                CompleteLevel();
            }
    	}

    	private void OnCollisionEnter(Collision c)
    	{
    		if (c.collider.CompareTag(DAMAGE_TAG))
    		{
    			Respawn();
    		}
    	}

        private void CompleteLevel()
        {
            // The scene is searched on every call. If no GameController exists, the contact is
            // ignored.
            GameController gameController = FindObjectOfType<GameController>();
            if (gameController)
            {
                gameController.CompleteLevel();
            }
        }

    	private void Respawn()
    	{
    	    GameController gameController = FindObjectOfType<GameController>();
    	    if (gameController)
    	    {
    	        gameController.FailLevel();
    	    }
    	}
    }
}
