/*
 * Shows a score effect in the scene. displayScore activates the GameObject linked to the given
 * score and then calls ScoreEffects.ScoreDisplay on it.
 */
using UnityEngine;




public class DisplayScore : MonoBehaviour
{
    public GameObject score1;
    public GameObject score2;
    public GameObject score3;
    public GameObject score4;
    public GameObject score5;


    public void displayScore(int score)
    {


        // Values 1 to 4 activate score1 to score4. Each branch expects a ScoreEffects component on
        // that object, because GetComponent returns null when there is none and the following call
        // would throw.
        if (score == 1)
        {
            score1.SetActive(true);
            ScoreEffects refr = score1.GetComponent<ScoreEffects>();
            refr.ScoreDisplay();


        }
        if (score == 2)
        {
            score2.SetActive(true);
            ScoreEffects refr = score2.GetComponent<ScoreEffects>();
            refr.ScoreDisplay();

        }
        if (score == 3)
        {
            score3.SetActive(true);
            ScoreEffects refr = score3.GetComponent<ScoreEffects>();
            refr.ScoreDisplay();


        }
        if (score == 4)
        {
            score4.SetActive(true);
            ScoreEffects refr = score4.GetComponent<ScoreEffects>();
            refr.ScoreDisplay();


        }
        if (score == 6)
        {
            score5.SetActive(true);
            ScoreEffects refr = score5.GetComponent<ScoreEffects>();
            refr.ScoreDisplay();


        }


    }
}
