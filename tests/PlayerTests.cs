/*
 * Drives whole runs of the scene through SceneTest's Launch, Begin, Do and Wait, and asserts
 * deaths, retries, the win, coins, traps, doors, trick walls and the tutorial pages. Each test
 * saves PlayerPrefs before it launches, because the checks rely on the launch picking up the saved
 * level, intro and sign values. Begin clears the track's obstacles, so only what a test puts in
 * with Place affects the run. Time moves only through Wait, so each wait must cover the player's
 * travel to the floor in question.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest {
    /// <summary>
    /// The wall goes on floor 6. RunTests sees the player about 5 units in after one second, so 1.3
    /// s brings the player into it. The dying and lost screens must both be shown.
    /// </summary>
    void DieOnAWall() {
        Place<WallScript>(gc.walls[0], 6);
        Wait(1.3f);
        Assert.Equal(GameControl.GameState._Dying, gc.state);
        Assert.Equal(PlayerScript.PlayerState._Dead, Player.state);
        Assert.True(Shown("dying") && Shown("lost"));
    }

    [Fact]
    public void DeathOffersOneRetryByVideoFromTheDeathPoint() {
        Begin();
        DieOnAWall();
        Assert.True(Shown("watch"));
        float dieZ = Player.diePosZ;
        Do("video.OnRetryClick");
        Assert.Equal(GameControl.GameState._Playing, gc.state);
        // The retry resumes at the saved death point, compared to 0 decimal places. Half a second
        // later the player must be more than 2 units past it.
        Assert.Equal(dieZ, gc.player.position.z, 0);
        Wait(0.5f);
        Assert.True(gc.player.position.z > dieZ + 2);

        // A second death in the same level still shows the watch screen. The click below leaves
        // the state at _Dying, because the one retry is spent.
        Place<WallScript>(gc.walls[1], 10);
        Wait(1);
        Assert.True(Shown("watch"));
        Do("video.OnRetryClick");
        Assert.Equal(GameControl.GameState._Dying, gc.state);
        Do("OnNextLevelClick");
        Assert.Equal(GameControl.GameState._Playing, gc.state);
        Assert.Equal(0, gc.retryCount);
        ClearObstacles();
        DieOnAWall();
        // Waiting 3.1 s on the death screen before the click leaves the retry without effect, and
        // the back click then returns to _Preparing.
        Wait(3.1f);
        Do("video.OnRetryClick");
        Assert.Equal(GameControl.GameState._Dying, gc.state);
        Do("OnBackClick");
        Assert.Equal(GameControl.GameState._Preparing, gc.state);
    }

    [Fact]
    public void TheReviveItemRetriesOnceThenGivesWayToTheVideo() {
        Begin();
        gc.inventroy.AddItem(1, 2);
        DieOnAWall();
        Assert.True(Shown("reju"));
        Assert.False(Shown("watch"));
        Do("reju.OnRetryClick");
        Assert.Equal(GameControl.GameState._Playing, gc.state);
        Assert.Equal(1, gc.inventroy.slots[0].num);

        // Second death: reju is offered again. After 3.1 s without a click it gives way to watch.
        Place<WallScript>(gc.walls[0], 12);
        Wait(1.3f);
        Assert.True(Shown("reju"));
        Wait(3.1f);
        Assert.False(Shown("reju"));
        Assert.True(Shown("watch"));
    }

    [Fact]
    public void TheLastFloorWinsAndOpensTheNextLevel() {
        Begin();
        Wait(3);
        ClearObstacles();
        Wait(5.5f);
        Assert.Equal(GameControl.GameState._Wining, gc.state);
        Assert.True(Shown("win"));
        Assert.True(gc.ps_fireworks.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        Do("OnNextLevelClick");
        Assert.Equal("Level 2", gc.levelTxt.text);
        Assert.Equal(GameControl.GameState._Playing, gc.state);
        // Pausing and going back to the menu, then relaunching, must still show Level 2 from the
        // saved level.
        Do("OnPauseClick", "OnBackClickSimple");
        Launch();
        Assert.Equal("Level 2", gc.levelTxt.text);
    }

    [Fact]
    public void CoinsAndTreasureBoxes() {
        Begin();
        Transform bases = gc.raceTrack.GetChild(0);
        // Puts a coin element on each of floors 3, 4 and 5. After one second all three are taken:
        // coinNum, the saved coin value and coinTxt all read 3.
        for (int i = 3; i < 6; i++)
            Place<Transform>(gc.trackElement[1], i);
        Wait(1);
        Assert.Equal(3, gc.coinNum);
        Assert.Equal(3, PlayerPrefs.GetInt("coin"));
        Assert.Equal("3", gc.coinTxt.text);
        Assert.Equal(0, bases.GetChild(4).GetChild(0).childCount);

        Place<Tresure>(gc.trackElement[5], 8).SetBase(bases.GetChild(8));
        // Every coin or Tresure (code 1) on bases 9 to 22 is removed first, so the check below
        // passes only if the box lays new ones out. Each of those bases must again hold one in at
        // least one of its four slots.
        for (int i = 9; i < 23; i++)
            for (int x = 0; x < 4; x++)
                if (Code(bases.GetChild(i).GetChild(x)) == 1)
                    UnityEngine.Object.DestroyImmediate(bases.GetChild(i).GetChild(x).GetChild(0).gameObject);
        Wait(0.7f);
        for (int i = 9; i < 23; i++)
            Assert.Contains(new[] { 0, 1, 2, 3 }, x => Code(bases.GetChild(i).GetChild(x)) == 1);
    }

    [Fact]
    public void TrapsAndAShield() {
        Begin(9);
        TrapScript trap = Place<TrapScript>(gc.trackElement[4], 6);
        // The type is set right after Place, before the player reaches floor 6 at about 1.2 s.
        trap.type = TrapScript.TrapType._Freeze;
        Wait(1.2f);
        Assert.True(trap.bStepped);
        Assert.Equal(PlayerScript.BuffState._Freeze, Player.buffState);
        // While frozen, a tap does not start the floor animation. The player keeps the same z for
        // one second and moves on during the next.
        Do("OnGamingTouch");
        Assert.False(gc.floorAnim.isPlaying);
        float z = gc.player.position.z;
        Wait(1);
        Assert.Equal(z, gc.player.position.z);
        Wait(1);
        Assert.True(gc.player.position.z > z);

        // Each later trap goes 2 floors past the player's z, truncated to an int, so a short wait
        // reaches it.
        trap = Place<TrapScript>(gc.trackElement[4], (int)gc.player.position.z + 2);
        trap.type = TrapScript.TrapType._Mist;
        Wait(1.4f);
        Assert.Equal(0, gc.mist_left.localPosition.x);
        Wait(2.2f);
        Assert.Equal(-450, gc.mist_left.localPosition.x);

        // The three push traps pair by index with the z velocity each gives: _Speed 10, _Forward
        // 15, _Backward -5. After 1.5 s the buff state must be back to _None.
        TrapScript.TrapType[] pushes = { TrapScript.TrapType._Speed, TrapScript.TrapType._Forward, TrapScript.TrapType._Backward };
        float[] speeds = { 10, 15, -5 };
        for (int i = 0; i < 3; i++) {
            // Clearing before each trap keeps obstacles on newly added floors from stopping the
            // player between traps.
            ClearObstacles();
            int floor = (int)gc.player.position.z + 2;
            trap = Place<TrapScript>(gc.trackElement[4], floor);
            trap.type = pushes[i];
            Wait(0.4f);
            Assert.Equal(speeds[i], gc.player.GetComponent<Rigidbody>().velocity.z);
            Wait(1.5f);
            Assert.Equal(PlayerScript.BuffState._None, Player.buffState);
        }

        ClearObstacles();
        // Equipping item 2 from slot 0 lets the next freeze trap be stepped on without a buff. The
        // item is then used up: slot 0 holds item id 0 and nothing is equipped.
        gc.inventroy.AddItem(2, 1);
        Do("invslot0.OnEquipClick");
        trap = Place<TrapScript>(gc.trackElement[4], (int)gc.player.position.z + 2);
        trap.type = TrapScript.TrapType._Freeze;
        Wait(0.5f);
        Assert.True(trap.bStepped);
        Assert.Equal(PlayerScript.BuffState._None, Player.buffState);
        Assert.Equal(0, gc.inventroy.slots[0].itemID);
        Assert.Null(Player.equipped);

        trap = Place<TrapScript>(gc.trackElement[4], (int)gc.player.position.z + 2);
        // With the item gone, a _Dead trap ends the run within half a second.
        trap.type = TrapScript.TrapType._Dead;
        Wait(0.5f);
        Assert.Equal(GameControl.GameState._Dying, gc.state);
    }

    [Fact]
    public void ADoorRunsTheTransitionStage() {
        Begin();
        Place<DoorScript>(gc.trackElement[3], 4);
        Wait(0.8f);
        Assert.Equal(PlayerScript.PlayerState._Trans, Player.state);
        Assert.True(Shown("turnBG"));
        Assert.Equal(0, Time.timeScale);
        Wait(2.5f);
        Assert.False(Shown("turnBG"));
        Assert.Equal(PlayerScript.PlayerState._Normal, Player.state);
        Assert.Equal(1, Time.timeScale);
        Assert.True(gc.player.position.z > 5);
    }

    [Fact]
    public void AFloorDropsUnderAPlayerThatStandsStill() {
        Begin();
        Wait(0.2f);
        // With its velocity set to zero, the player stays on one floor. Within 1.5 s it falls
        // below y 0 and the run is dying.
        gc.player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Wait(1.5f);
        Assert.Equal(GameControl.GameState._Dying, gc.state);
        Assert.True(gc.player.position.y < 0);
    }

    [Theory]
    [InlineData(0, GameControl.GameState._Playing)]
    [InlineData(1, GameControl.GameState._Dying)]
    public void TrickWallsShrinkAfterEnoughTaps(int tapsShort, GameControl.GameState after) {
        // Picks the first level whose LvData[1] is 2 and keeps the trick walls, whose side slot
        // holds more than one child. Each such floor from z 20 upward gets trickNum - tapsShort
        // taps. With tapsShort 0 the wall is destroyed (Unity's == null is then true) and play
        // goes on. With tapsShort 1 the player dies, and the loop stops after one floor because
        // passed < 1 ends it.
        Begin(JsonWorker.levels.FindIndex(l => l.LvData[1] == 2), true);
        // Level 30's second and third tracks each hold a trick floor: both are passed in one run.
        for (int z = 20, passed = 0; passed < 2 - tapsShort; z++) {
            if (z == 40) {
                // Waits for the travel from the current z to 31 at about 5 units a second, then
                // clears floors added meanwhile. From z 21, for example, that is 2 s.
                Wait((31 - gc.player.position.z) / 5);
                ClearObstacles(true);
            }
            if (Floor(z).GetChild(0).childCount < 2)
                continue;
            while (!Player.bStartPlayTrick)
                Wait(0.1f);
            WallScript wall = Floor(z).GetChild(0).GetChild(0).GetComponent<WallScript>();
            Assert.True(wall.showTrickNum.activeSelf);
            Assert.Equal(4, Player.trickNumWalls.Count);
            for (int i = wall.trickNum; i > tapsShort; i--) {
                Do("OnGamingTouch");
                Wait(0.25f);
            }
            // Waits until the player is past the wall's floor; from z 20 at floor 24, for example,
            // the wait is 1 s.
            Wait((z + 1 - gc.player.position.z) / 5);
            Assert.Equal(after, gc.state);
            Assert.Equal(tapsShort == 0, wall == null);
            passed++;
        }
    }

    /// <summary>
    /// True when the intro screen is shown and its child at index page is active.
    /// </summary>
    bool Page(int page) {
        return Shown("intro") && Scene.screens["intro"].transform.GetChild(page).gameObject.activeSelf;
    }

    [Fact]
    public void TheTutorialPagesOfTheFirstThreeLevels() {
        Launch();
        Do("OnBeginClick");
        ClearObstacles();
        Wait(1);
        Assert.True(Page(0));
        Assert.True(Scene.targets["intro"].GetComponent<IntroScript>().finger.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Do("intro.OnIntroClick");
        Assert.False(Shown("intro") || Scene.targets["intro"].GetComponent<IntroScript>().finger.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(gc.floorAnim.isPlaying);

        PlayerPrefs.SetInt("level", 1);
        Launch();
        Do("OnBeginClick");
        ClearObstacles();
        Wait(4);
        for (int page = 1; page < 8; page++) {
            Assert.True(Page(page));
            Do("intro.OnIntroClick");
        }
        Assert.False(Shown("intro"));
        Assert.Equal(1, Time.timeScale);

        PlayerPrefs.SetInt("level", 2);
        Launch();
        Do("OnBeginClick");
        ClearObstacles();
        Wait(1);
        Assert.True(Page(8));
        Do("intro.OnIntroClick");
        Assert.False(Shown("intro"));
        Assert.Equal(9, PlayerPrefs.GetInt("intro"));
    }
}
