// The host's part, which the Unity engine plays for the game: builds a small level from the game's own
// classes on the stand-in (stubs/UnityEngine) and runs its frames. Each line of standard input is a
// frame count and the keys held for those frames (w a s d walk, e is Action, esc pauses); after each
// line it prints what the player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    public static readonly string[] Scenes = { "menu", "levelselect", "level1", "level2", "level3" };
    static int loads;

    public static void Main()
    {
        Host.Reset(BuildLevel, Scenes);
        Host.Load(2);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] keys = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (keys.Length == 0 || !int.TryParse(keys[0], out int frames)) continue;
            string seen = "";
            for (int i = 0; i < frames; i++)
            {
                Host.Hold(i == 0 && keys.Contains("esc") ? new[] { KeyCode.Escape } : new KeyCode[0]);
                if (i == 0 && keys.Contains("e")) Host.Press("Action");
                Host.Axis("Vertical", (keys.Contains("w") ? 1 : 0) - (keys.Contains("s") ? 1 : 0));
                Host.Axis("Horizontal", (keys.Contains("d") ? 1 : 0) - (keys.Contains("a") ? 1 : 0));
                int scene = SceneManager.GetActiveScene().buildIndex, before = loads;
                Host.Frame(0.02f);
                if (loads == before) continue;
                Scene now = SceneManager.GetActiveScene();
                seen += now.buildIndex == scene ? " died;" : " loaded " + now.name + ";";
            }
            Host.Hold();
            Console.WriteLine(SceneManager.GetActiveScene().name + ": player at " + PlayerController.Instance.transform.position
                + ";" + seen + " last completed level " + GameSettings.GetLastCompletedLevel());
        }
    }

    // The level: a start elevator, a walking-block floor, a bot crossing the way, and a level-end elevator.
    // It lies off the origin, where the floor keeps its spare blocks.
    public static void BuildLevel(int index)
    {
        loads++;
        new GameObject("GameManager").AddComponent<GameManager>();
        Player();
        Hud();
        Floor();
        Elevator(ElevatorController.ElevatorType.levelStart, new Vector3(5, 0.5f, 0));
        PatrolBot(Bot.NavigationMode.pingpong, new Vector3(2, 0.5f, 4), new Vector3(8, 0.5f, 4));
        Elevator(ElevatorController.ElevatorType.levelEnd, new Vector3(5, 0.5f, 8));
    }

    // An object as a scene holds it: a root stays inactive, and unawake, until its fields are set.
    public static GameObject Make(string name, Transform parent, Vector3 position)
    {
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent, false);
        o.SetActive(parent != null);
        o.transform.localPosition = position;
        return o;
    }

    public static BoxCollider Box(GameObject o, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider box = o.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    // Stands on the floor at y 0.5; child 0 is the camera pivot, its child 0 the look target.
    public static PlayerController Player()
    {
        GameObject player = Make("Player", null, new Vector3(0, 0.5f, 0));
        player.tag = "Player";
        Box(player, new Vector3(0, 1, 0), new Vector3(0.5f, 2, 0.5f), false);
        player.AddComponent<Rigidbody>();
        GameObject pivot = Make("Camera", player.transform, new Vector3(0, 1.6f, 0));
        pivot.AddComponent<Camera>();
        Make("Look target", pivot.transform, Vector3.forward);
        PlayerController controller = player.AddComponent<PlayerController>();
        player.SetActive(true);
        return controller;
    }

    public static HUD Hud()
    {
        GameObject hud = Make("HUD", null, Vector3.zero);
        GameObject timer = Make("Timer", hud.transform, Vector3.zero);
        timer.SetActive(false);
        HUD controller = hud.AddComponent<HUD>();
        controller.timer = timer.AddComponent<Text>();
        hud.SetActive(true);
        return controller;
    }

    // Registers the block prefab, two faces and a box, and the floor that lays it around the player.
    public static BlockEffectController Floor()
    {
        GameObject block = Make("Block", null, Vector3.zero);
        Box(block, Vector3.zero, Vector3.one, false);
        for (int i = 0; i < 2; i++)
            Make("Face", block.transform, Vector3.zero).AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
        block.AddComponent<WalkingBlockEffect>();
        Host.Register("Prefabs/Block", block);
        GameObject floor = Make("Floor", null, Vector3.zero);
        BlockEffectController controller = floor.AddComponent<BlockEffectController>();
        floor.SetActive(true);
        return controller;
    }

    // A 2 x 2 x 2 cabin with a door and its logo; a start elevator also has the cabin trigger.
    public static ElevatorController Elevator(ElevatorController.ElevatorType type, Vector3 position)
    {
        GameObject elevator = Make("Elevator", null, position);
        Box(elevator, new Vector3(0, 1, 0), new Vector3(2, 2, 2), false);
        GameObject door = Make("Door", elevator.transform, new Vector3(0, 1, 1));
        door.AddComponent<Animation>().clip = new AnimationClip { name = "door", length = 0.5f };
        ElevatorController controller = elevator.AddComponent<ElevatorController>();
        controller.elevatorType = type;
        controller.door = door.AddComponent<I_Door>();
        controller.doorLogo = Make("Logo", door.transform, Vector3.zero).AddComponent<SpriteRenderer>();
        if (type == ElevatorController.ElevatorType.levelStart)
        {
            GameObject cabin = Make("Cabin", elevator.transform, Vector3.zero);
            Box(cabin, new Vector3(0, 1, 0), new Vector3(2, 2, 2), true);
            cabin.AddComponent<ElevatorTrigger>().doors = controller.door;
        }
        elevator.SetActive(true);
        return controller;
    }

    public static Bot PatrolBot(Bot.NavigationMode mode, params Vector3[] points)
    {
        GameObject bot = Make("Bot", null, points[0]);
        Box(bot, new Vector3(0, 0.5f, 0), new Vector3(0.8f, 1, 0.8f), true);
        bot.AddComponent<NavMeshAgent>().speed = 1;
        bot.AddComponent<AudioSource>().clip = new AudioClip { name = "hum", length = 60 };
        bot.AddComponent<Animation>().clip = new AnimationClip { name = "theyseemerollintheyhatin", length = 1 };
        Bot controller = bot.AddComponent<Bot>();
        controller.navigationMode = mode;
        controller.positions = new List<Transform>();
        foreach (Vector3 p in points)
        {
            GameObject point = Make("Path point", null, p);
            point.AddComponent<BotPathPoint>();
            point.SetActive(true);
            controller.positions.Add(point.transform);
        }
        bot.SetActive(true);
        return controller;
    }
}
