/*
 * Each frame this shows, on the crate's child Text, how many rounds remain until its ExitRound. At
 * that round it shows the destination station letter, and more than five rounds away it shows "?".
 */
using UnityEngine;
using UnityEngine.UI;

public class CrateScript : MonoBehaviour
{
    Text Counter;

    public int ExitStation;
    public int ExitRound = 5;

    // Start is called before the first frame update
    void Start()
    {
        Counter = GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if(GameManager.Instance.GameRound == ExitRound)
        {
            Counter.text = "WXYZ"[ExitStation].ToString();
        }
        else
        {
            // For example, ExitRound 5 at GameRound 2 gives delta 3, so the label reads "3".
            int delta = ExitRound - GameManager.Instance.GameRound;
            if (delta > 5)
            {
                Counter.text = "?";
            }
            else if (Counter != null)
            {
                Counter.text = delta.ToString();
            }
        }
    }
}
