/*
 * Draws one radar marker per crate whose ExitRound matches the current GameManager round, placing
 * it on the edge of radarPanel by the crate's direction from the Player-tagged object. Each frame
 * that GameManager allows updates, the crate list is rebuilt, the dot pool is grown if it is
 * short, every pooled dot is hidden, and then one dot per needed crate is shown, anchored and
 * labeled with its station letter. Dots are reused across frames rather than destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RadarScript : MonoBehaviour
{
    private Transform forklift;

    public Transform radarPanel;
    public GameObject radarDotPrefab;
    /// <summary>
    /// Pooled dots; the list only grows, and dots beyond the current crate count stay hidden.
    /// </summary>
    public List<RectTransform> radarDots = new List<RectTransform>();

    public List<CrateScript> neededCrates = new List<CrateScript>();

    // Start is called before the first frame update
    void Start()
    {
        forklift = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameManager.Instance.ShouldUpdate)
            return;
        CrateScript[] allCrates = FindObjectsOfType<CrateScript>();
        neededCrates.Clear();
        foreach (var crate in allCrates)
        {
            if (crate.ExitRound == GameManager.Instance.GameRound)
            {
                neededCrates.Add(crate);
            }
        }
        while(radarPanel.childCount < neededCrates.Count)
        {
            GameObject go = Instantiate(radarDotPrefab);
            RectTransform rect = go.GetComponent<RectTransform>();
            rect.transform.SetParent(radarPanel);
            rect.position = Vector3.zero;
            radarDots.Add(rect);
        }
        foreach(var rect in radarDots)
            rect.gameObject.SetActive(false);
        for (int i = 0; i < neededCrates.Count; i++)
        {
            CrateScript crate = neededCrates[i];
            RectTransform rect = radarDots[i];
            rect.gameObject.SetActive(true);
            if(crate.ExitRound != GameManager.Instance.GameRound)
            {
                continue;
            }
            // Calculate Angle
            Vector3 dirToCrate = (crate.transform.position - forklift.position);
            // Subtracting 90 shifts the reference: a crate at signed angle 90 yields 0 and lands
            // at top center (0.5, 0.98), while a crate straight ahead yields -90, normalized to
            // 270 and then back to -90, landing mid left edge (0.02, 0.5).
            float angle = Vector3.SignedAngle(forklift.forward, dirToCrate, Vector3.up) - 90;
            while (angle < 0)
            {
                angle += 360;
            }
            while(angle > 360)
            {
                angle -= 360;
            }
            float originalAngle = angle;
            // originalAngle keeps the 0 to 360 value, so the left and back branches get a
            // continuous 0 to 1 position across the 180 wrap.
            if (angle > 180)
            {
                angle -= 360;
            }
            // Convert angle for each direction
            Vector2 position = Vector2.zero;
            if (angle >= -45 && angle <= 45)
            {
                // Front
                position.y = 0.98f;
                position.x = (angle + 45) / 90;
            }
            else if (angle > 45 && angle < 135)
            {
                // Right
                position.x = 0.98f;
                position.y = 1 - (angle - 45) / 90;
            }
            else if (angle < -45 && angle > -135)
            {
                // Left
                position.x = 0.02f;
                position.y = (originalAngle - 225) / 90;
            }
            else
            {
                // Back
                position.y = 0.02f;
                // At 180 degrees this gives x = 1 - 45/90 = 0.5, the bottom center.
                position.x = 1 - (originalAngle- 135) / 90;
            }
            rect.anchorMin = position;
            rect.anchorMax = position;
            rect.anchoredPosition = new Vector2(0.5f, 0.5f);
            // The same station letter as the crate and its outlet.
            rect.GetComponentInChildren<Text>().text = "WXYZ"[crate.ExitStation].ToString();
        }
    }
}
