using UnityEngine;
using UnityEngine.UI; 

public class ScoreManager : MonoBehaviour
{
    public static int score;        // The player's score.

    private Text text;               // Reference to the Text component.

    void Awake ()
    {
          // Reference the Text component.
        text = GetComponent <Text> ();

        // Reset the score.
        score = 0;
    }
    void Update ()
    {
         // Set the displayed text to be the word "Score" followed by the score value.
        text.text = "Score: " + score;
    }
}
