using UnityEngine;

/// <summary>
/// Health of the player in the leftover EnemyManager/GameOverManager scripts, which only read it.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
    public int currentHealth = 100;
}
