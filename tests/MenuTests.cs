using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks the main menu: its music and level buttons, the volume handlers and their effect on later
/// sounds, the level picker, the play, menu and exit buttons, and the sliding image. OpenMenu
/// starts the program and steps once so the menu scene is running.
/// </summary>
public class MenuTests
{
    private static MenuScript OpenMenu()
    {
        Program.Start();
        Program.Run("1");
        return Play.Find<MenuScript>();
    }

    [Fact]
    public void MenuOpensWithMusicAndLevelButtons()
    {
        // GameSettings is static, so a volume set before the menu opens is the volume its music
        // starts at.
        GameSettings.MusicVolume = 0.4f;
        MenuScript menu = OpenMenu();
        AudioSource music = menu.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal(menu.menuMusic, music.clip);
        Assert.Equal(0.4f, music.volume);
        Assert.Equal(new[] { "1", "2", "3", "4" }, menu.buttonLabels.Select(l => l.text));
        Assert.All(menu.buttonLabels, l => Assert.Equal(Color.white, l.color));
        // Four labelled buttons exist, but only the first three are shown.
        Assert.Equal(new[] { true, true, true, false }, menu.buttonLabels.Select(l => l.transform.parent.gameObject.activeSelf));
    }

    [Fact]
    public void VolumeHandlersSetTheSettingsThatLaterSoundsUse()
    {
        MenuScript menu = OpenMenu();
        Program.Run("click MenuScript.OnMusicChanged 0.7");
        Program.Run("click MenuScript.OnSoundChanged 0.2");
        AudioSource[] sources = menu.GetComponentsInChildren<AudioSource>();
        // The first AudioSource plays the music, and the second plays testSound at the sound
        // volume as a sample.
        Assert.Equal(0.7f, sources[0].volume);
        Assert.Equal(0.7f, GameSettings.MusicVolume);
        Assert.True(sources[1].isPlaying);
        Assert.Equal(menu.testSound, sources[1].clip);
        Assert.Equal(0.2f, sources[1].volume);

        Play.Level(1);
        Program.Run("1 Vertical=-1");
        ForkliftController forklift = Play.Find<ForkliftController>();
        AudioSource backup = forklift.GetComponentsInChildren<AudioSource>().Single(s => s.clip == forklift.backupClip);
        // The sound volume set in the menu carries into the game, so the forklift's reverse beep
        // plays at 0.2.
        Assert.Equal(0.2f, backup.volume);
    }

    [Fact]
    public void LevelPickerSwitchesPanelsAndStartsAtTheChosenLevel()
    {
        MenuScript menu = OpenMenu();
        Program.Run("click MenuScript.ShowLevel");
        Assert.True(menu.LevelPanel.activeSelf);
        Assert.False(menu.MenuPanel.activeSelf);
        Program.Run("click MenuScript.ShowMenu");
        Assert.False(menu.LevelPanel.activeSelf);
        Assert.True(menu.MenuPanel.activeSelf);

        Program.Run("click MenuScript.StartAtLevel 3");
        Program.Run("2");
        // The button number is one-based: StartAtLevel 3 stores the zero-based level 2, which the
        // game then starts.
        Assert.Equal(2, GameSettings.startLevel);
        Assert.Equal(2, GameManager.Instance.level);
    }

    [Fact]
    public void PlayMenuAndExitButtons()
    {
        MenuScript menu = OpenMenu();
        Program.Run("click MenuScript.OnMenu");
        // OnMenu reloads the menu, destroying the old MenuScript and creating a new one.
        Assert.True(menu == null);
        Assert.NotNull(Play.Find<MenuScript>());
        Program.Run("click MenuScript.OnExit");
        Assert.True(Application.quitting);
        Program.Run("click MenuScript.OnPlay");
        Program.Run("1");
        Assert.NotNull(Play.Find<GameManager>());
        Assert.Null(Play.Find<MenuScript>());
    }

    [Fact]
    public void MenuImageSlidesAcrossAndStartsAgain()
    {
        MenuAnimation animation = OpenMenu().GetComponent<MenuAnimation>();
        Program.Run("120");
        Assert.InRange(animation.animatedImage.position.x, 955, 965);
        Program.Run("150");
        // 150 steps after passing about 960, the image is back between xMin and 400, so it starts
        // again from the left instead of stopping.
        Assert.InRange(animation.animatedImage.position.x, animation.xMin, 400);
    }
}
