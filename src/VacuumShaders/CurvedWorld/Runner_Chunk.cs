/*
 * Moves the chunk each frame by the scene manager's move vector and speed, and asks the manager to
 * remove it once its z drops below -100.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    [AddComponentMenu("VacuumShaders/Curved World/Example/Runner/Move Element")]
    public class Runner_Chunk : MonoBehaviour
    {
        void Update()
        {
			// Translate defaults to local space, so the vector is applied along the chunk's own
			// axes.
			transform.Translate(Runner_SceneManager.moveVector * Runner_SceneManager.get.speed * Time.deltaTime);
        }

        void FixedUpdate()
        {
            if (transform.position.z < -100)
            {
                Runner_SceneManager.get.DestroyChunk(this);
            }
        }
    }
}
