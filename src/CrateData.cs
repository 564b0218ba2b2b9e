using UnityEngine;

[CreateAssetMenu(fileName = "Crate", menuName = "Game/Crate")]
public class CrateData : ScriptableObject
{
    /**
     * The data for a crate in the game.
     **/

    public enum CrateType { Normal, Fat, Tall };
    public CrateType type;

    /// <summary>
    /// Index into the "WXYZ" station letters, so it must stay between 0 and 3.
    /// </summary>
    public int ExitStation;
    public int ExitDelay;

}
