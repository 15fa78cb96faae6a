using System.Collections.Generic;
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    /// <summary>
    /// Drives the runner example: chunks and cars move along moveVector at speed; a chunk that
    /// passes the camera goes back to the far end of the row, and a fallen car is replaced.
    /// </summary>
    public class Runner_SceneManager : MonoBehaviour
    {
        public static Runner_SceneManager get;
        public static Vector3 moveVector;

        public float speed = 1;

        [SerializeField]
        private Vector3 _moveVector = new Vector3(0, 0, -1);
        [SerializeField]
        private List<Runner_Chunk> _chunks = new List<Runner_Chunk>();
        [SerializeField]
        private float _chunkLength = 100;
        [SerializeField]
        private List<Runner_Car> _carPrefabs = new List<Runner_Car>();

        void Awake()
        {
            get = this;
            moveVector = _moveVector;
        }

        public void DestroyChunk(Runner_Chunk chunk)
        {
            float farEnd = chunk.transform.position.z;
            foreach (Runner_Chunk other in _chunks)
            {
                if (other.transform.position.z > farEnd)
                    farEnd = other.transform.position.z;
            }

            Vector3 position = chunk.transform.position;
            position.z = farEnd + _chunkLength;
            chunk.transform.position = position;
        }

        /// <summary>
        /// A new car from the prefabs places itself in Start; with no prefabs the car is put back
        /// ahead on the road the same way.
        /// </summary>
        public void DestroyCar(Runner_Car car)
        {
            if (_carPrefabs.Count > 0)
            {
                Destroy(car.gameObject);
                Instantiate(_carPrefabs[Random.Range(0, _carPrefabs.Count)]);
            }
            else
            {
                car.transform.position = new Vector3(Random.Range(-3.5f, 3.5f), 1f, Random.Range(140, 240));
            }
        }
    }
}
