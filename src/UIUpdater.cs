/*
 * Refreshes the HUD each frame that GameManager allows updates: next arrival and round countdowns
 * as MM:SS, the remaining crate count, the blocked entry panel, and a row of box icons that switch
 * to the lost sprite as boxes are lost.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUpdater : MonoBehaviour
{
    public Text arrivalTime;
    public Text roundTime;
    public Text boxesRemaining;

    public GameObject BlockedPanel;

    public Image[] LostBoxes;
    public Sprite LostBoxImage;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameManager.Instance.ShouldUpdate)
            return;
        var nextArrival = GameManager.Instance.crateTimeRemaining;
        var roundLeft = GameManager.Instance.roundLeft;
        if (GameManager.Instance.NoCrate)
        {
            arrivalTime.text = "--:--";
        }
        else
            arrivalTime.text = string.Format("{0:00}:{1:00}", (int)nextArrival / 60, (int)nextArrival%60);
        roundTime.text = string.Format("{0:00}:{1:00}", (int)roundLeft / 60, (int)roundLeft % 60);
        boxesRemaining.text = GameManager.Instance.RemainingCrates.ToString();
        BlockedPanel.SetActive(GameManager.Instance.EntryBlocked);
        var intactBoxes = LostBoxes.Length - GameManager.Instance.BoxesLost;
        if (intactBoxes < 0)
            intactBoxes = 0;
        // The last BoxesLost icons get the lost sprite; more losses than icons mark all of them,
        // and icons are never switched back here.
        for (int i = intactBoxes; i < LostBoxes.Length; i++)
            LostBoxes[i].sprite = LostBoxImage;
    }    
}
