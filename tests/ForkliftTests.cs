/*
 * Checks the forklift's driving, turning and reverse beep, the tines carrying a crate, the radar
 * dots, and the sign that faces the forklift. The game is stepped with Program.Run, and vectors
 * are compared by their two-decimal text so that float error is rounded away.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ForkliftTests
{
    [Fact]
    public void StickDrivesWhereTheCameraLooksTurnsAndBeepsInReverse()
    {
        GameManager manager = Play.Level(1);
        ForkliftController forklift = Play.Find<ForkliftController>();
        Transform body = forklift.transform;
        Program.Run("30 Horizontal=1");
        Assert.Equal(30, body.rotation.eulerAngles.y, 2);
        Vector3 start = body.position;
        Program.Run("21 Vertical=1");
        // At yaw 30 the body's forward is (0.50, 0, 0.87). This unit displacement is at right
        // angles to it, because the stick drives along the camera's view rather than the body's
        // facing.
        Assert.Equal("(0.87, 0.00, -0.50)", (body.position - start).ToString());

        AudioSource backup = forklift.GetComponentsInChildren<AudioSource>().Single(s => s.clip == forklift.backupClip);
        Program.Run("1 Vertical=-1");
        Assert.True(backup.isPlaying);
        Program.Run("1 Vertical=1");
        Assert.False(backup.isPlaying);
        Program.Run("60 Horizontal=-1");
        // Turning accumulates: 30 steps right gave a yaw of 30, and 60 steps left give 30 - 60 =
        // -30, which reads back as 330.
        Assert.Equal(330, body.rotation.eulerAngles.y, 2);
    }

    [Fact]
    public void TinesLiftTheCrateAboveThemAndSetItDownAtTheBottom()
    {
        Play.Level(1);
        ForkliftController forklift = Play.Find<ForkliftController>();
        // The crate starts just under the tines so that raising them picks it up. At the top it
        // rides as their child at height 1.5, and it is released only when the tines are back at
        // tinesStart.
        CrateScript crate = Play.Crate(0, 2, forklift.Tines.position - new Vector3(0, 0.1f, 0));
        Program.Run("30");
        Program.Run("1 Raise=1");
        Program.Run("20");
        Program.Run("1 Raise=1");
        Program.Run("50");
        Assert.Equal(forklift.tinesEnd, forklift.Tines.localPosition.y);
        Assert.Equal(forklift.Tines, crate.transform.parent);
        Assert.Equal(1.5f, crate.transform.position.y, 3);

        Program.Run("1 Raise=1");
        Program.Run("50");
        Assert.Equal(forklift.Tines, crate.transform.parent);
        Program.Run("20");
        Assert.Equal(forklift.tinesStart, forklift.Tines.localPosition.y);
        Assert.Null(crate.transform.parent);
        Assert.Equal(0, crate.transform.position.y, 3);
    }

    [Fact]
    public void LoweringOntoACrateTurnsTheTinesBackUp()
    {
        Play.Level(1);
        ForkliftController forklift = Play.Find<ForkliftController>();
        Program.Run("30");
        Program.Run("1 Raise=1");
        Program.Run("70");
        Program.Run("1 Raise=1");
        Program.Run("10");
        float height = forklift.Tines.localPosition.y;
        // A crate is dropped under the tines while they are partway down, and the next steps must
        // raise the tines above the height read before.
        Play.Crate(0, 2, new Vector3(forklift.Tines.position.x, 0, forklift.Tines.position.z));
        Program.Run("10");
        Assert.True(forklift.Tines.localPosition.y > height);
    }

    [Fact]
    public void RadarDotsSitOnTheEdgeTowardEachDueCrate()
    {
        GameManager manager = Play.Level(1);
        Vector3 at = manager.forklift.transform.position;
        CrateScript[] crates =
        {
            Play.Crate(0, 0, at + new Vector3(8, 0, 0)), Play.Crate(1, 0, at + new Vector3(-8, 0, 0)),
            Play.Crate(2, 0, at + new Vector3(0, 0, 8)), Play.Crate(3, 0, at + new Vector3(0, 0, -8)), Play.Crate(0, 1, at + new Vector3(8, 0, 8)),
        };
        Program.Run("2");
        RadarScript radar = Play.Find<RadarScript>();
        // Each dot shows its station letter, W to Z, and is anchored on the radar's edge toward
        // its crate: +x maps to the top, -x to the bottom, +z to the left and -z to the right. The
        // crate due in round 1 gets no dot.
        Assert.Equal(new[] { "W (0.50, 0.98)", "X (0.50, 0.02)", "Y (0.02, 0.50)", "Z (0.98, 0.50)" },
            radar.radarDots.Select(d => d.GetComponentInChildren<Text>().text + " " + d.anchorMin));
        // Moving the station 3 crate to a later round hides its dot instead of removing it.
        crates[3].ExitRound = 1;
        Program.Run("1");
        Assert.Equal(new[] { true, true, true, false }, radar.radarDots.Select(d => d.gameObject.activeSelf));
    }

    [Fact]
    public void SignTurnsToFaceTheForklift()
    {
        GameManager manager = Play.Level(1);
        Transform sign = Play.Find<BillboardScript>().transform;
        Vector3 toForklift = manager.forklift.transform.position - sign.position;
        // The sign's -z axis must point at the forklift along the ground. The expected vector
        // drops the height difference, so no tilt is allowed.
        Vector3 facing = sign.rotation * new Vector3(0, 0, -1);
        Vector3 expected = new Vector3(toForklift.x, 0, toForklift.z).normalized;
        Assert.Equal(expected.ToString(), facing.ToString());
    }
}
