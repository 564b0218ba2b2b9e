/*
 * Checks crates from their arrival at the inlet to their departure from their station's outlet,
 * the lost box when the inlet is blocked, and the crate label. Each test starts a level with
 * Play.Level and drives it with Program.Run lines that give a step count and any held inputs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CrateTests
{
    [Fact]
    public void CratesArriveSpacedOverTheRoundAndAreConveyedToTheInletEnd()
    {
        GameManager manager = Play.Level(0);
        InletScript inlet = Play.Find<InletScript>();
        inlet.inletEnd.localPosition = new Vector3(0.1f, 0, 0);
        Program.Run("590");
        Assert.Null(Play.Find<CrateScript>());
        Program.Run("20");
        CrateScript crate = Play.Find<CrateScript>();
        Assert.InRange(manager.crateTimeRemaining, 9.6f, 10);
        Assert.Equal("FatCrate", crate.name);
        Assert.Equal((1, 1), (crate.ExitStation, crate.ExitRound));
        Assert.Equal(0, crate.transform.rotation.eulerAngles.y % 90, 2);
        Assert.Equal(inlet.inletConveyor, crate.transform.parent);
        Assert.InRange(crate.transform.position.x, 0.1f, 5.9f);
        Program.Run("60");
        Assert.Null(crate.transform.parent);
        Assert.Equal(inlet.inletEnd.position, crate.transform.position);
    }

    [Fact]
    public void BlockedInletLosesTheArrivingCrate()
    {
        GameManager manager = Play.Level(0);
        Program.Run("670");
        // After 670 steps the first crate sits at the inlet end and blocks entry. The next
        // arriving crate is lost rather than added, so only one crate exists and one box counts as
        // lost.
        Assert.True(manager.EntryBlocked);
        Assert.True(Play.Find<UIUpdater>().BlockedPanel.activeSelf);
        Program.Run("600");
        Assert.Single(Object.FindObjectsOfType<CrateScript>());
        Assert.Equal(1, manager.BoxesLost);
        Assert.True(Play.Find<InletScript>().GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void CrateSetDownAtItsStationIsConveyedOutInItsRound()
    {
        GameManager manager = Play.Level(0);
        CrateScript carried = Play.Crate(0, 0, Vector3.zero);
        CrateScript early = Play.Crate(0, 1, Play.Outlet(0) + new Vector3(-0.3f, 0, 1.2f));
        CrateScript other = Play.Crate(1, 0, Play.Outlet(0) - new Vector3(0, 0, 1.2f));
        OutletScript outlet = Object.FindObjectsOfType<OutletScript>().Single(o => o.station == 0);
        outlet.outletEnd.localPosition = new Vector3(4.1f, 0, 0);
        foreach (string line in new[] { "90 Vertical=1", "1 Raise=1", "70", "40 Vertical=-1", "90 Horizontal=-1", "70 Vertical=1", "1 Raise=1", "140" })
        {
            Program.Run(line);
        }
        // A destroyed Unity object compares equal to null under == while the C# reference stays
        // set, so these checks use == rather than Assert.Null.
        Assert.True(carried == null);
        Assert.Equal(3, manager.RemainingCrates);
        // Only the crate due in a later round waits in the outlet queue, and the crate for station
        // 1 is left where it was placed.
        Assert.Equal(new[] { early }, outlet.outQueue);
        Assert.Equal(Play.Outlet(0) - new Vector3(0, 0, 1.2f), other.transform.position);

        // Zeroing roundLeft ends the round, after which the queued crate is conveyed out and
        // destroyed.
        manager.roundLeft = 0;
        Program.Run("70");
        Assert.True(early == null);
        Assert.True(other != null);
    }

    [Fact]
    public void CrateLabelShowsStationWhenDueRoundsLeftOrQuestionMark()
    {
        Play.Level(1);
        CrateScript[] crates = { Play.Crate(3, 0, new Vector3(-20, 0, 0)), Play.Crate(0, 5, new Vector3(-20, 0, 5)), Play.Crate(0, 6, new Vector3(-20, 0, 10)) };
        Program.Run("2");
        // In level 1, station 3 shows as the letter Z, a crate due in round 5 shows 5, and one due
        // in round 6 shows a question mark.
        Assert.Equal(new[] { "Z", "5", "?" }, crates.Select(c => c.GetComponentInChildren<Text>().text));
    }
}
