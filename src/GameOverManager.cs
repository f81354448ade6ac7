using UnityEngine;

public class GameOverManager : MonoBehaviour
{
    public PlayerHealth playerHealth;       // Reference to the player's health.

    private Animator anim;     

    void Awake ()
    {
        // Set up the reference.
        anim = GetComponent <Animator> ();
    }


    void Update ()
    {
         // If the player has run out of health...
        if(playerHealth.currentHealth <= 0)
        {
             // ... tell the animator the game is over.
             anim.SetTrigger ("GameOver");
        }
    }
}
