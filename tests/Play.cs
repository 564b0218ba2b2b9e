using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scenes and puts crates in them for the tests.
/// </summary>
public static class Play
{
    /// <summary>
    /// Starts the game from the menu at a zero based level and runs until the level has started.
    /// </summary>
    public static GameManager Level(int level)
    {
        Program.Start();
        GameSettings.startLevel = level;
        Program.Run("click MenuScript.OnPlay");
        Program.Run("3");
        return GameManager.Instance;
    }

    public static T Find<T>() where T : Component
    {
        return Object.FindObjectOfType<T>();
    }

    public static CrateScript Crate(int station, int round, Vector3 position)
    {
        CrateScript crate = Object.Instantiate(GameManager.Instance.cratePrefab[0], position, Quaternion.identity).GetComponent<CrateScript>();
        crate.ExitStation = station;
        crate.ExitRound = round;
        return crate;
    }

    public static Vector3 Outlet(int station)
    {
        return Object.FindObjectsOfType<OutletScript>().Single(o => o.station == station).transform.position;
    }
}
