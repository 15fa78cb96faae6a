using UnityEngine;
using UnityEngine.AI;

public class EnemyMovement : MonoBehaviour
{
    Transform player;               // Reference to the player's position.
    NavMeshAgent nav;               // Reference to the nav mesh agent.

    /// <summary>
    /// An object tagged Player must exist when this wakes; the lookup happens only once.
    /// </summary>
    void Awake()
    {
        // Set up the references.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        nav = GetComponent<NavMeshAgent>();
    }

    /// <summary>
    /// The path is requested every frame, so a moving player is tracked.
    /// </summary>
    void Update()
    {
        // Set the destination of the nav mesh agent to the player.
        nav.SetDestination(player.position);
    }
}
