/*
 * Fills Engine.scenes with a builder for each scene name. Engine calls the builder for a name when
 * it loads that name, after removing the previous scene's objects that are not kept. Each builder
 * makes objects through Place, either live in the running scene or as templates kept out of it,
 * and then attaches the game's scripts and sets their fields. Register must run before the first
 * load.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host part that scene files do under Unity: builds each scene's objects in code from the game's
/// scripts, with blank placeholder art (an object is its name, position, rotation and box).
/// </summary>
public static class Scenes
{
    public static readonly string[] levels = { "Level1", "Level2", "Level3" };

    /// <summary>
    /// Keys are assigned, not added, so calling Register again just replaces the builders. Engine
    /// looks the builder up by the loaded name, so loading a name not registered here throws.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["LevelSelect"] = Map;
        Engine.scenes["Level1"] = Level1;
        Engine.scenes["Level2"] = Level2;
        Engine.scenes["Level3"] = Level3;
        Engine.scenes["Win"] = () => Place("YouWin", 0, 0);
    }

    static void Map()
    {
        var select = Place("LevelSelect", 0, 4).AddComponent<LevelSelect>();
        // Six path templates, Path1 at x -4.5 up to Path6 at 5.5 in steps of 2, all kept out of
        // the scene.
        select.dotLines = new GameObject[6];
        for (int i = 0; i < 6; i++)
            select.dotLines[i] = Place("Path" + (i + 1), -4.5f + 2 * i, -1.5f, true);
        for (int i = 0; i < levels.Length; i++)
        {
            // Buttons sit 5 units apart, Level1 at x -5, Level2 at 0 and Level3 at 5, each with
            // its preview 2.5 units above it.
            var button = Place(levels[i] + "Button", -5 + 5 * i, 0);
            Box(button, 1);
            var level = button.AddComponent<LevelButton>();
            level.levelName = levels[i];
            level.phoneUI = Place(levels[i] + "Preview", -5 + 5 * i, 2.5f);
        }
    }

    static void Level1()
    {
        var counter = Place("ObjectCounter", 0, 4.5f).AddComponent<ObjectCounter>();
        counter.trayPosition = new Vector3(0, -3.5f, 0);
        // One unit of stock in slot 0 and one in slot 1, the same indexes that the block and swirl
        // items and their buttons use.
        counter.objectMax[0] = counter.objectMax[1] = 1;
        var swirl = Item("Swirl", "cwVortex2", 1);
        swirl.AddComponent<Rotate>().rspeed = 3;
        Stock("BlockButton", -6, Item("Block", "block", 0), 0);
        Stock("SwirlButton", -4, swirl, 1);
        var shot = Shot("Shot", 0.2f);
        shot.AddComponent<TrailRenderer>();
        var move = shot.AddComponent<Move>();
        move.speed = 4;
        move.xMin = -9; move.xMax = 9; move.yMin = -5; move.yMax = 5;
        move.rotSpeed = 90;
        move.counterMax = 2;
        Transmitter(shot, 2, -7, 0);
        Receiver(6, 0, 1);
    }

    static void Level2()
    {
        var shot = Shot("WaveShot", 0.2f);
        var move = shot.AddComponent<MoveWave>();
        move.speed = 4;
        move.xMin = -9; move.xMax = 9; move.yMin = -30; move.yMax = 30;
        move.rotSpeed = 90;
        Transmitter(shot, 2, -7, 0);
        Receiver(1.3f, 0, 1);
    }

    static void Level3()
    {
        var leader = Shot("Leader", 0.3f);
        var move = leader.AddComponent<MoveParent>();
        move.speed = 3;
        move.xMin = -9; move.xMax = 9; move.yMin = -5; move.yMax = 5;
        move.rotSpeed = 90;
        leader.AddComponent<Receiving>();
        var child = Shot("Follower", 0.3f);
        // Parenting makes the follower move with the leader, because setting a Transform's
        // position shifts its children by the same amount.
        child.transform.parent = leader.transform;
        var wave = child.AddComponent<MoveWaveChild>();
        wave.amplitude = 0.5f;
        wave.delta = 0.1f;
        Transmitter(leader, 2, -7, 0);
        Receiver(6, 0, 2);
    }

    /// <summary>
    /// With template true the object stays out of Engine.objects, so its scripts never run and
    /// casts never hit it. It serves only as an original to copy.
    /// </summary>
    static GameObject Place(string name, float x, float y, bool template = false)
    {
        var o = new GameObject(name, template);
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    static void Box(GameObject o, float size) => o.AddComponent<Collider2D>().size = new Vector2(size, size);

    /// <summary>A template shot at the origin with a body and a box.</summary>
    static GameObject Shot(string name, float size)
    {
        var shot = Place(name, 0, 0, true);
        shot.AddComponent<Rigidbody2D>();
        Box(shot, size);
        return shot;
    }

    /// <summary>A template item that the player drags, restocked to slot objIndex.</summary>
    static GameObject Item(string name, string tag, int objIndex)
    {
        var item = Place(name, 0, 0, true);
        item.tag = tag;
        item.AddComponent<Interact>().objIndex = objIndex;
        Box(item, 1);
        return item;
    }

    static void Stock(string name, float x, GameObject item, int objIndex)
    {
        var button = Place(name, x, -3.5f);
        Box(button, 1);
        var stock = button.AddComponent<CreateButton>();
        stock.objIndex = objIndex;
        stock.toCreate = item;
        stock.displayCount = button.AddComponent<Text>();
    }

    static void Transmitter(GameObject signal, float tMax, float x, float y)
    {
        var transmit = Place("Transmitter", x, y).AddComponent<Transmit>();
        transmit.signal = signal;
        transmit.tMax = tMax;
    }

    static void Receiver(float x, float y, float size)
    {
        var receiver = Place("Receiver", x, y);
        // It has only a box, not a body, so it raises trigger messages only with objects that
        // carry a Rigidbody2D, such as the shots.
        receiver.tag = "receiver";
        Box(receiver, size);
    }
}
