using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Round", menuName = "Game/Round")]
public class RoundData : ScriptableObject
{
    /**
     * All the data for a given round within a level.
     */

    public float roundLength;
    /// <summary>
    /// Crates are spawned in list order, spaced evenly over roundLength.
    /// </summary>
    public List<CrateData> roundCrates = new List<CrateData>();

}
