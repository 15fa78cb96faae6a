using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    [SerializeField]
    private int _startingHealth = 100;  // The amount of health the player starts with.

    public int currentHealth;           // The current health the player has.

    void Awake()
    {
        currentHealth = _startingHealth;
    }
}
