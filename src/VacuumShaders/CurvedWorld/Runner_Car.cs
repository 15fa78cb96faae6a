/*
 * Places the car at a random lane position ahead with a random speed factor, then moves it each
 * physics step by the scene manager's move vector and speed times that factor, handing it back for
 * removal once it falls below -10.
 */
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    [AddComponentMenu("VacuumShaders/Curved World/Example/Runner/Car")]
    public class Runner_Car : MonoBehaviour
    {
        Rigidbody rigidBody;

        public float speed = 1;


        void Start()
        {
            rigidBody = GetComponent<Rigidbody>();
            // The z range uses the integer overload, so z is a whole number from 140 to 239.
            transform.position = new Vector3(Random.Range(-3.5f, 3.5f), 1f, Random.Range(140, 240));
            speed = Random.Range(2f, 6f);
        }

        void FixedUpdate()
        {
			rigidBody.MovePosition(transform.position + Runner_SceneManager.moveVector * Runner_SceneManager.get.speed * Time.deltaTime * speed);

            if (transform.position.y < -10)
            {
                Runner_SceneManager.get.DestroyCar(this);
            }
        }
    }
}
