/*
 * Plays the example's scenes frame by frame through Engine and checks scene names, positions,
 * stock counts and texts. The tests share the engine's static state, so parallel runs are off.
 * Before each test the constructor resets counters, registers the scenes and loads the map. Point,
 * Press, Release and Load turn actions into frames, and the frame counts in the asserts come from
 * the fixed 60 frames a second.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes through the engine stand-in, as the game runs.</summary>
public class GameTests
{
    public GameTests()
    {
        // The scripts' static arrival counters are reset only by a win; each test starts from zero.
        foreach (var script in new[] { typeof(Move), typeof(MoveWave), typeof(MoveWaveChild), typeof(Receiving) })
            script.GetField("counter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        Scenes.Register();
        Input.held.Clear();
        Input.mousePosition = Vector3.zero;
        Load("LevelSelect");
        // The map's LevelSelect is kept across loads and reached through the static get, so
        // progress from earlier tests is zeroed here.
        LevelSelect.get.levelComplete = new int[7];
    }

    static string Scene => SceneManager.GetActiveScene().name;
    static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    static int Count(string name) => Engine.objects.Count(o => o.name == name);

    static void Frames(int count)
    {
        for (; count > 0; count--)
            Engine.Frame();
    }

    /// <summary>The load frame, then the frame in which the new scene's scripts start.</summary>
    static void Load(string scene)
    {
        Application.LoadLevel(scene);
        // The second frame lets the new scene's scripts make what they create on their first
        // frame, such as the first shot counted right after loading Level1.
        Frames(2);
    }

    /// <summary>Moves the pointer over world point (x, y).</summary>
    static void Point(float x, float y)
    {
        // Inverts Camera.ScreenToWorldPoint for a 640 by 360 screen: 360 pixels span 10 units, so
        // a unit is 36 pixels and world (0, 0) is pixel (320, 180). For example, world (-6, -3.5)
        // gives (104, 54).
        Input.mousePosition = new Vector3(320 + 36 * x, 180 + 36 * y, 0);
        Frames(1);
    }

    static void Press()
    {
        // Engine clears the flag at the end of the frame, so each call is a press lasting exactly
        // one frame.
        Input.buttonDown = true;
        Frames(1);
    }

    static void Release()
    {
        Input.buttonUp = true;
        Frames(1);
    }

    /// <summary>Plays level twice after setUp: counting frames in it goes on, winning frames later the won scene is up.</summary>
    static void PlayTwice(string level, Action setUp, int counting, int winning, string won)
    {
        for (int play = 0; play < 2; play++)
        {
            Load(level);
            setUp();
            Frames(counting);
            Assert.Equal(level, Scene);
            Frames(winning);
            Assert.Equal(won, Scene);
        }
    }

    static GameObject Block(float x, float y, float width)
    {
        // A live object, so it joins the scene at once. Having no body, it raises trigger messages
        // only with objects that carry a Rigidbody2D.
        var block = new GameObject("TestBlock") { tag = "block" };
        block.transform.position = new Vector3(x, y, 0);
        block.AddComponent<Collider2D>().size = new Vector2(width, 1);
        return block;
    }

    [Fact]
    public void MapButtonShowsItsPreviewOnHoverAndLoadsItsLevelOnClick()
    {
        Assert.Null(Find("Level2Preview"));
        Point(0, 0);
        Assert.NotNull(Find("Level2Preview"));
        Press();
        Assert.Equal("Level2", Scene);
    }

    [Fact]
    public void ClickWithPreviewShownButPointerOffTheButtonDoesNothing()
    {
        Engine.objects.First(o => o.name == "Level1Preview").SetActive(true);
        Point(-5, -3);
        Press();
        Assert.Equal("LevelSelect", Scene);
    }

    [Fact]
    public void ProgressOutlivesSceneLoadsAndDrawsThePathOfCompletedLevelsOneToSix()
    {
        var first = LevelSelect.get;
        first.CompleteLevel(1);
        first.CompleteLevel(6);
        Load("Level1");
        Frames(1);
        Load("LevelSelect");
        Assert.Same(first, LevelSelect.get);
        // The map builder adds a new LevelSelect on every load, yet only one is left, the one from
        // the first load.
        Assert.Single(Engine.objects, o => o.GetComponent<LevelSelect>() != null);
        Assert.Equal(new[] { 0, 1, 0, 0, 0, 0, 1 }, first.levelComplete);
        // The Path templates are not in Engine.objects, so only copies can match; with entries 1
        // and 6 set, only a copy of Path2 appears.
        Assert.Equal(new[] { "Path2(Clone)" }, Engine.objects.Where(o => o.name.StartsWith("Path")).Select(o => o.name));
    }

    [Fact]
    public void EscapeInALevelReturnsToTheMap()
    {
        Load("Level2");
        Input.held.Add("escape");
        Frames(1);
        Assert.Equal("LevelSelect", Scene);
    }

    [Fact]
    public void StockButtonSpendsOneUnitAndPutsItsItemOnTheTray()
    {
        Load("Level1");
        Point(-6, -3.5f);
        Press();
        Release();
        Frames(1);
        Assert.Equal(new Vector3(0, -3.5f, 0), Find("Block(Clone)").transform.position);
        Assert.Equal(0, ObjectCounter.get.objectMax[0]);
        Assert.Equal("x 0", Find("BlockButton").GetComponent<Text>().text);
        // A release elsewhere leaves the item on the tray; another stock button refunds it once.
        Point(5, 3);
        Press();
        Release();
        Assert.NotNull(Find("Block(Clone)"));
        Point(-4, -3.5f);
        Press();
        Release();
        Frames(1);
        Assert.Equal("x 1", Find("BlockButton").GetComponent<Text>().text);
    }

    [Fact]
    public void StockButtonAtZeroStockGivesNoItem()
    {
        Load("Level1");
        ObjectCounter.get.objectMax[0] = 0;
        Point(-6, -3.5f);
        Press();
        Release();
        Assert.Null(Find("Block(Clone)"));
        Assert.Equal(0, ObjectCounter.get.objectMax[0]);
    }

    [Fact]
    public void PressedItemFollowsThePointerStaysWhereDroppedAndIsRestockedOnTheTray()
    {
        Load("Level1");
        Point(-4, -3.5f);
        Press();
        Release();
        Point(0, -3.5f);
        Press();
        // The pointer moves while the button is held, so the swirl copy follows it. Released at
        // (2, 2), it stays there after the pointer moves on to (3, 3).
        Point(2, 2);
        Release();
        Point(3, 3);
        var swirl = Find("Swirl(Clone)");
        Assert.Equal(new Vector3(2, 2, 0), swirl.transform.position);
        Assert.Equal(0, ObjectCounter.get.objectMax[1]);
        Point(2, 2);
        Press();
        Point(0, -3.5f);
        Release();
        Assert.Null(Find("Swirl(Clone)"));
        Assert.Equal(1, ObjectCounter.get.objectMax[1]);
    }

    [Fact]
    public void TransmitterSendsAtOnceThenEveryTMax()
    {
        Load("Level1");
        Assert.Equal(1, Count("Shot(Clone)"));
        // A tMax of 2 at 60 frames a second is 120 frames. 117 frames after the load began the
        // second shot is not out yet; 127 frames after, it is.
        Frames(115);
        Assert.Equal(1, Count("Shot(Clone)"));
        Frames(10);
        Assert.Equal(2, Count("Shot(Clone)"));
    }

    [Fact]
    public void ThirdShotArrivingCompletesLevel1AndReturnsToTheMap()
    {
        PlayTwice("Level1", () => { }, 420, 90, "LevelSelect");
        Assert.Equal(1, LevelSelect.get.levelComplete[0]);
    }

    [Fact]
    public void ShotFliesAlongItsFacingAndIsRemovedOutOfBounds()
    {
        Load("Level1");
        var shot = Find("Shot(Clone)");
        // Turned 90 degrees, the shot's right axis is (0, 1). Its x stays at the transmitter's -7
        // while y grows 4 units a second: 2 after 30 frames, and past yMax 5 after 90.
        shot.transform.Rotate(0, 0, 90);
        Frames(30);
        Assert.Equal(-7, shot.transform.position.x, 3);
        Assert.True(shot.transform.position.y > 1.5f);
        Frames(60);
        Assert.Null(Find("Shot(Clone)"));
    }

    [Theory]
    [InlineData("cwVortex1", -1)]
    [InlineData("cwVortex2", -2)]
    [InlineData("cwVortex3", -3)]
    [InlineData("ccwVortex1", 1)]
    [InlineData("ccwVortex2", 2)]
    [InlineData("ccwVortex3", 3)]
    public void SwirlTurnsAShotByItsStrengthWhileInside(string tag, int strength)
    {
        Load("Level1");
        // The block at (-6.5, 0) already overlaps the shot's 0.2 box starting at (-7, 0), since
        // 0.5 * 2 is below 1 + 0.2.
        Block(-6.5f, 0, 1).tag = tag;
        var shot = Find("Shot(Clone)").transform;
        Frames(5);
        var before = shot.eulerAngles.z;
        Frames(1);
        // Adding 540, taking the rest by 360 and subtracting 180 folds the change into -180 to
        // 180, so a turn across 0 still reads right. For example, cwVortex3 expects -3 * 90 / 60 =
        // -4.5 degrees a frame.
        Assert.Equal(strength * 90 / 60f, (shot.eulerAngles.z - before + 540) % 360 - 180, 3);
        Frames(60);
        before = shot.eulerAngles.z;
        Frames(1);
        Assert.Equal(before, shot.eulerAngles.z);
    }

    [Fact]
    public void BlockStopsAShotAndRemovesIt1sLater()
    {
        Load("Level1");
        // With boxes of 1 and 0.2, the shot touches the block once its x is within 0.6 of -4, that
        // is at -4.6, 2.4 units or 36 frames out from -7. The checks at 95 and 115 frames after
        // the load fall on either side of one second after that stop.
        Block(-4, 0, 1);
        Frames(45);
        var shot = Find("Shot(Clone)");
        var stop = shot.transform.position;
        Frames(50);
        Assert.Equal(stop, shot.transform.position);
        Assert.NotNull(Find("Shot(Clone)"));
        Frames(20);
        Assert.Null(Find("Shot(Clone)"));
    }

    [Fact]
    public void WaveShotReachesItsReceiverAndLeadsToWin()
    {
        Load("Level2");
        Frames(120);
        Assert.Equal("Level2", Scene);
        Frames(90);
        Assert.Equal("Win", Scene);
        // With counterMax 1 the first arrival is counted and the next wins, on a replay too.
        PlayTwice("Level2", () =>
        {
            Find("Transmitter").GetComponent<Transmit>().signal.GetComponent<MoveWave>().counterMax = 1;
            Find("WaveShot(Clone)").GetComponent<MoveWave>().counterMax = 1;
        }, 210, 150, "Win");
    }

    [Fact]
    public void WaveChildRidesAlongTheLeadersUpAxisAndItsArrivalStopsTheLeaderAndWins()
    {
        Load("Level3");
        Find("Transmitter").GetComponent<Transmit>().signal.GetComponent<Receiving>().counterMax = 100;
        var leader = Find("Leader(Clone)").transform;
        leader.Rotate(0, 0, 90);
        Frames(10);
        var child = Find("Follower").transform;
        // Turned 90 degrees, the leader's up axis is (-1, 0), so the follower sits at the leader's
        // y and to its left.
        Assert.Equal(leader.position.y, child.position.y, 3);
        Assert.True(child.position.x < leader.position.x - 0.2f);
        Frames(115);
        leader = Engine.objects.Last(o => o.name == "Leader(Clone)").transform;
        Frames(240);
        var stop = leader.position;
        Frames(30);
        Assert.Equal(stop, leader.position);
        Assert.Equal("Level3", Scene);
        Frames(40);
        Assert.Equal("Win", Scene);
    }

    [Fact]
    public void WaveChildStoppedByABlockHaltsItsLeader()
    {
        Load("Level3");
        // The block spans y 0.5 to 1.5. The leader at y 0 never touches it, because |0 - 1| * 2 =
        // 2 is not below 1 + 0.3, so only the follower can.
        Block(-3, 1, 4);
        Frames(100);
        var leader = Find("Leader(Clone)").transform;
        var stop = leader.position;
        Frames(30);
        Assert.Equal(stop, leader.position);
    }

    [Fact]
    public void ReceivingCountsArrivalsAndLoadsWinAfterCounterMaxOfThem()
    {
        Load("Level3");
        Find("Transmitter").GetComponent<Transmit>().signal.GetComponent<Receiving>().counterMax = 1;
        Find("Leader(Clone)").GetComponent<Receiving>().counterMax = 1;
        // The follower is removed from both leader copies, the second of which is sent about 120
        // frames later, so each leader arrives alone.
        UnityEngine.Object.DestroyImmediate(Find("Follower"));
        Frames(125);
        UnityEngine.Object.DestroyImmediate(Find("Follower"));
        Frames(175);
        Assert.Equal("Level3", Scene);
        Frames(150);
        Assert.Equal("Win", Scene);
        // Leader and follower both count their first arrival and win at the next, on a replay too.
        PlayTwice("Level3", () =>
        {
            Find("Transmitter").GetComponent<Transmit>().signal.GetComponent<Receiving>().counterMax = 1;
            Find("Leader(Clone)").GetComponent<Receiving>().counterMax = 1;
            Find("Follower").GetComponent<MoveWaveChild>().counterMax = 1;
        }, 300, 180, "Win");
    }

    [Fact]
    public void RotateTurnsItsObjectByRspeedDegreesAFrame()
    {
        Load("Level1");
        Point(-4, -3.5f);
        Press();
        Release();
        Frames(1);
        var swirl = Find("Swirl(Clone)").transform;
        var before = swirl.eulerAngles.z;
        Frames(10);
        Assert.Equal(before + 30, swirl.eulerAngles.z, 3);
    }
}
