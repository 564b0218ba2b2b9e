/*
 * Level asset holding the additively loaded scene, the forklift start (y used as world z), the
 * crates to deliver, and the rounds in order.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Level", menuName = "Game/Level")]
public class LevelData : ScriptableObject
{
    /**
     * The data describing a whole level
     **/

    public Vector2 forkliftPosition;
    public string SceneName;
    public int NumCrates;
    public List<RoundData> roundData = new List<RoundData>();
}
