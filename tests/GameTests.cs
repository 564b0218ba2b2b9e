/*
 * Checks GameManager's game loop: how a level starts, round ends and lost boxes, losing, finishing
 * levels up to the win, the pause menu with its volume and scene buttons, and the HUD. Several
 * tests force a round end by setting roundLeft to 0 and then stepping once.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void LevelStartsWithItsSceneForkliftCratesAndMusic()
    {
        GameManager manager = Play.Level(2);
        LevelData level = manager.levels[2];
        // The level's two-dimensional forkliftPosition gives the x and z of the forklift, which
        // stands 0.1 above the ground.
        Assert.Equal(new Vector3(level.forkliftPosition.x, 0.1f, level.forkliftPosition.y), manager.forklift.transform.position);
        Assert.Equal((0, level.NumCrates), (manager.GameRound, manager.RemainingCrates));
        Assert.InRange(manager.roundLeft, 29.9f, 30);
        Assert.InRange(manager.crateTimeRemaining, 9.9f, 10);
        AudioSource music = manager.forklift.GetComponent<AudioSource>();
        Assert.Equal(manager.soundtrack[0], music.clip);
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal("Level", manager.levelEmpty.GetChild(0).tag);
        Assert.NotNull(Play.Find<InletScript>());
    }

    [Fact]
    public void RoundEndCostsOneBoxForOverdueCratesNotOnTheirWayOut()
    {
        GameManager manager = Play.Level(0);
        CrateScript leaving = Play.Crate(0, 0, Play.Outlet(0));
        Program.Run("10");
        CrateScript[] overdue = { Play.Crate(3, 0, new Vector3(-20, 0, 0)), Play.Crate(3, 0, new Vector3(-20, 0, 5)) };
        manager.roundLeft = 0;
        Program.Run("1");
        // The two overdue crates cost only one box between them. The crate already at its outlet
        // keeps round 0 because it is on its way out.
        Assert.Equal((1, 1), (manager.GameRound, manager.BoxesLost));
        Assert.Equal(0, leaving.ExitRound);
        Assert.All(overdue, c => Assert.Equal(1, c.ExitRound));
        Assert.True(Play.Find<InletScript>().GetComponent<AudioSource>().isPlaying);

        // The overdue crates were moved to the next round, so a second forced end finds them
        // overdue again and a second box is lost.
        manager.roundLeft = 0;
        Program.Run("1");
        Assert.Equal((2, 2), (manager.GameRound, manager.BoxesLost));
    }

    [Fact]
    public void FourthLostBoxLosesAndStopsPlay()
    {
        GameManager manager = Play.Level(0);
        manager.BoxesLost = 3;
        Play.Crate(3, 0, new Vector3(-20, 0, 0));
        manager.roundLeft = 0;
        Program.Run("2");
        Assert.Equal(4, manager.BoxesLost);
        Assert.True(manager.LosePanel.activeSelf);
        Vector3 position = manager.forklift.transform.position;
        float roundLeft = manager.roundLeft;
        // Once the game is lost, driving and Escape are ignored: the forklift stays put, the round
        // clock stops and the pause menu stays closed.
        Program.Run("30 Vertical=1 Escape");
        Assert.Equal(position, manager.forklift.transform.position);
        Assert.Equal(roundLeft, manager.roundLeft);
        Assert.False(manager.InGameMenu.activeSelf);
    }

    [Fact]
    public void CompletedLevelClearsCountsDownAndLoadsTheNextThenTheLastWins()
    {
        GameManager manager = Play.Level(1);
        Play.Crate(0, 0, Play.Outlet(0));
        CrateScript leftover = Play.Crate(1, 3, new Vector3(-20, 0, 0));
        // Delivering the level's one crate finishes it. The stray crate due in round 3 is
        // destroyed along with everything under levelEmpty.
        Program.Run("64");
        Assert.True(manager.LevelCompletePanel.activeSelf);
        Assert.Equal(0, manager.levelEmpty.childCount);
        Assert.True(leftover == null);
        Vector3 position = manager.forklift.transform.position;
        Program.Run("60 Vertical=1");
        // After 60 more steps the countdown reads 09 and the forklift is still frozen. A Raise
        // press then closes the panel, and level 2 loads.
        Assert.Equal("09", manager.NextLevelTimer.text);
        Assert.Equal(position, manager.forklift.transform.position);
        Program.Run("1 Raise=1");
        Assert.False(manager.LevelCompletePanel.activeSelf);
        Program.Run("3");
        Assert.Equal(2, manager.level);
        Assert.Equal("Level", manager.levelEmpty.GetChild(0).tag);

        Play.Crate(2, 0, Play.Outlet(2));
        Play.Crate(3, 0, Play.Outlet(3));
        Program.Run("64");
        Assert.True(manager.WinPanel.activeSelf);
        // Finishing level 2 shows the win panel and sets ShouldUpdate to false instead of loading
        // another level.
        Assert.False(manager.ShouldUpdate);
    }

    [Fact]
    public void PauseMenuResumesRestartsAndSetsVolumes()
    {
        GameManager manager = Play.Level(1);
        Program.Run("1 Escape");
        Assert.True(manager.InGameMenu.activeSelf);
        float roundLeft = manager.roundLeft;
        Vector3 position = manager.forklift.transform.position;
        Program.Run("10 Vertical=1");
        // While the pause menu is open, the round clock and the forklift stand still. The Menu
        // input closes it again.
        Assert.Equal(roundLeft, manager.roundLeft);
        Assert.Equal(position, manager.forklift.transform.position);
        Program.Run("1 Menu");
        Assert.False(manager.InGameMenu.activeSelf);
        Program.Run("1 Escape");
        Program.Run("click GameManager.Resume");
        Assert.True(manager.ShouldUpdate);

        Program.Run("click GameManager.OnMusicChanged 0.6");
        Program.Run("click GameManager.OnSoundChanged 0.1");
        Assert.Equal(0.6f, manager.forklift.GetComponent<AudioSource>().volume);
        Assert.Equal((0.6f, 0.1f), (GameSettings.MusicVolume, GameSettings.SoundVolume));

        Program.Run("click GameManager.Restart");
        Program.Run("3");
        // Restart reloads the scene: the old manager is destroyed and the new GameManager.Instance
        // starts a fresh round.
        Assert.True(manager == null);
        Assert.NotNull(GameManager.Instance);
        Assert.InRange(GameManager.Instance.roundLeft, 29.9f, 30);
        Program.Run("click GameManager.ToMenu");
        Assert.NotNull(Play.Find<MenuScript>());
    }

    [Fact]
    public void HudShowsTimesBoxesAndLostIconsFromTheEnd()
    {
        GameManager manager = Play.Level(1);
        UIUpdater hud = Play.Find<UIUpdater>();
        // Times show as minutes and seconds with the seconds cut down, not rounded, so a round
        // just under 30 s reads 00:29.
        Assert.Equal(("00:14", "00:29", "1"), (hud.arrivalTime.text, hud.roundTime.text, hud.boxesRemaining.text));
        manager.BoxesLost = 1;
        Program.Run("900");
        Assert.Equal(("--:--", "00:14"), (hud.arrivalTime.text, hud.roundTime.text));
        // Lost-box icons fill from the last one, so one lost box sets only the fourth icon's
        // sprite.
        Assert.Equal(new[] { null, null, null, hud.LostBoxImage }, System.Array.ConvertAll(hud.LostBoxes, i => i.sprite));

        hud.LostBoxes = new[] { hud.LostBoxes[0], hud.LostBoxes[1] };
        manager.BoxesLost = 3;
        Program.Run("1");
        // With more lost boxes than icons, every icon is filled and nothing fails.
        Assert.All(hud.LostBoxes, i => Assert.Equal(hud.LostBoxImage, i.sprite));
    }
}
