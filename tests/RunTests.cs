/*
 * Checks a run from the begin click: the track laid out from the level's data, the player's
 * advance with the clock, the progress bar and a following camera, tap turns of the tunnel,
 * pausing, and ending the process. The last test runs the built program as a separate dotnet
 * process, with its steps as arguments, under the same data path and proxy as the in-process
 * tests.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class RunTests : SceneTest {
    [Fact]
    public void BeginBuildsTheLevelAndRunsIt() {
        PlayerPrefs.SetInt("level", 2);
        Launch();
        Do("OnBeginClick");
        Assert.True(Shown("play"));
        Transform bases = gc.raceTrack.GetChild(0);
        Assert.Equal(40, bases.childCount);
        List<int> codes = new List<int>();
        for (int z = 0; z < 20; z++)
            for (int x = 0; x < 4; x++)
                codes.Add(Code(bases.GetChild(z).GetChild(x)));
        // Each track row holds 5 values per floor: four side codes, then a fifth value. Only rows
        // whose fifth value is 0 are compared, and codes above 4 count as 0. For example, floor 3,
        // side 2 reads Tracks[17] against codes[14].
        Assert.Contains(JsonWorker.GetTracks(JsonWorker.levels[2].LvData[0]), t => {
            for (int z = 0; z < 20; z++)
                for (int x = 0; x < 4; x++)
                    if (t.Tracks[z * 5 + 4] == 0 && (t.Tracks[z * 5 + x] > 4 ? 0 : t.Tracks[z * 5 + x]) != codes[z * 4 + x])
                        return false;
            return true;
        });
        ClearObstacles();
        // The camera's offset from the player is taken before any movement, so the later check
        // shows the camera keeps that offset.
        float camZ = Camera.main.transform.position.z - gc.player.position.z;

        Wait(1);
        float pz = gc.player.position.z;
        // After one second the player is about 5 units in. The clock shows the truncated z, and
        // the progress bar shows z/60 to 3 decimals. Two bases are gone by then, and 2.2 s in
        // there are 56.
        Assert.InRange(pz, 4.5f, 5.5f);
        Assert.Equal(((int)pz).ToString(), gc.clock_new.text);
        Assert.Equal(pz / 60, gc.progress.fillAmount, 3);
        Assert.Equal(camZ + pz, Camera.main.transform.position.z, 1);
        Assert.Equal(38, bases.childCount);

        Wait(1.2f);
        Assert.Equal(60 - 4, bases.childCount);
        ClearObstacles();
        // testbin is empty right after clearing and holds one child 2 s later.
        Assert.Equal(0, gc.testbin.transform.childCount);
        Wait(2);
        Assert.Equal(1, gc.testbin.transform.childCount);
        Assert.Equal(GameControl.GameState._Playing, gc.state);
    }

    [Fact]
    public void TapTurnsTheTunnelAQuarterWhenNoTurnPlays() {
        Begin();
        Do("OnGamingTouch");
        // A second tap while rotateCCW1 plays does not start another turn: 0.3 s later the angle
        // is 90, and a third tap takes it to 180. Later in the run a tap plays rotateCW2 and
        // brings the angle back to 90.
        Assert.True(gc.floorAnim.IsPlaying("rotateCCW1"));
        Do("OnGamingTouch");
        Assert.True(gc.floorAnim.IsPlaying("rotateCCW1"));
        Wait(0.3f);
        Assert.Equal(90, gc.raceTrack.eulerAngles.z, 1);
        Do("OnGamingTouch");
        Wait(0.3f);
        Assert.Equal(180, gc.raceTrack.eulerAngles.z, 1);

        Wait(2.1f);
        ClearObstacles();
        Wait(2);
        Do("OnGamingTouch");
        Assert.True(gc.floorAnim.IsPlaying("rotateCW2"));
        Wait(0.3f);
        Assert.Equal(90, gc.raceTrack.eulerAngles.z, 1);
    }

    [Fact]
    public void PauseContinueAndBackToTheMenu() {
        Begin();
        Do("OnPauseClick");
        Assert.Equal(GameControl.GameState._Pause, gc.state);
        Assert.True(Shown("pause"));
        float z = gc.player.position.z;
        Wait(1);
        Assert.Equal(z, gc.player.position.z);
        Do("OnContinueClick");
        Assert.False(Shown("pause"));
        Wait(0.5f);
        Assert.True(gc.player.position.z > z);
        Do("OnPauseClick", "OnBackClickSimple");
        Assert.Equal(GameControl.GameState._Preparing, gc.state);
        Assert.True(Shown("title"));
        Assert.False(Shown("play"));
    }

    [Theory]
    [InlineData("key:Escape")]
    [InlineData("OnExitClick")]
    public void EscapeAndExitEndTheProcess(string step) {
        string dll = Path.Combine(System.AppContext.BaseDirectory, "example.dll");
        // The child gets the step, then wait:1. Output must start with the launch line and never
        // contain wait:1, so the step ended the process, with a nonzero exit code. Reading stdout
        // to the end before WaitForExit keeps a full pipe from blocking the child.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + step + " wait:1");
        start.Environment["UNITY_PERSISTENT_DATA_PATH"] = dataPath;
        start.Environment["http_proxy"] = "http://127.0.0.1:" + ProxyPort;
        start.RedirectStandardOutput = true;
        Process p = Process.Start(start);
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        Assert.StartsWith("launch: state=_Preparing", output);
        Assert.DoesNotContain("wait:1", output);
        Assert.NotEqual(0, p.ExitCode);
    }
}
