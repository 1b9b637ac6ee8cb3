/*
 * Checks the floor blocks, patrol and chase bots, the turret and its bullets, and timed laser
 * groups in small scenes built by hand. Each test calls Host.Reset before it builds anything, then
 * advances game time with Run.For and asserts on positions, angles, counts and active states.
 * Pausing is driven by calling OnPause and OnResume on the component directly. A destroyed player
 * reads as false through UnityEngine.Object's bool conversion, so a live PlayerController.Instance
 * afterwards is a different player.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Example;

public class HazardTests
{
    static Vector3 At(float x, float z) => new Vector3(x, 0.5f, z);

    /// <summary>
    /// True when some floor block reports the whole-number cell (x, 0, z) as its position.
    /// </summary>
    static bool Covered(int x, int z) =>
        Object.FindObjectsOfType<WalkingBlockEffect>().Any(b => b.ComparePosition(new Vector3(x, 0, z)));

    static float Alpha(WalkingBlockEffect block) => block.transform.GetChild(0).GetComponent<MeshRenderer>().material.color.a;

    [Fact]
    public void FloorLaysAFiveByFiveGridAroundThePlayerAndFollows()
    {
        Host.Reset(null, "scene");
        Player().transform.position = At(3.7f, -1.2f);
        Floor();
        Run.For(0.02f);
        Assert.Equal(50, Object.FindObjectsOfType<WalkingBlockEffect>().Length);
        // The checked cells, x 1..5 and z -3..1, form the 5 by 5 square around (3, -1), which is
        // the player's (3.7, -1.2) with the fractions dropped toward zero; after the move to
        // (-2.5, 4.5) the checked square is the one around (-2, 4).
        for (int x = 1; x <= 5; x++)
            for (int z = -3; z <= 1; z++) Assert.True(Covered(x, z));
        PlayerController.Instance.transform.position = At(-2.5f, 4.5f);
        Run.For(0.02f);
        for (int x = -4; x <= 0; x++)
            for (int z = 2; z <= 6; z++) Assert.True(Covered(x, z));
    }

    [Fact]
    public void TouchedBlockFadesInStaysAndFadesOutAfterContactWithoutMoving()
    {
        Host.Reset(null, "scene");
        Transform player = Player().transform;
        player.position = At(3, -1);
        Floor();
        Run.For(0.02f);
        WalkingBlockEffect block = Object.FindObjectsOfType<WalkingBlockEffect>().Single(b => b.ComparePosition(new Vector3(3, 0, -1)));
        Assert.Equal(0, Alpha(block));
        Run.For(0.12f);
        Assert.True(Alpha(block) > 0.95f);
        Run.For(1);
        Assert.True(Alpha(block) > 0.95f);
        // Lifting the player and moving it six cells away takes it off the block. The block keeps
        // full alpha for at least 0.1 s while a block covers (9, -1), then fades below 0.7 within
        // 0.4 s more and stays at its cell.
        player.position = At(9, -1) + Vector3.up;
        Run.For(0.1f);
        Assert.True(Alpha(block) > 0.95f && Covered(9, -1));
        Run.For(0.4f);
        Assert.True(Alpha(block) < 0.7f && block.ComparePosition(new Vector3(3, 0, -1)));
        // Touched again while fading out: it fades back in, and out once the player steps on.
        player.position = At(3, -1);
        Run.For(0.3f);
        Assert.True(Alpha(block) > 0.95f);
        player.position = At(4, -1);
        Run.For(1.1f);
        Assert.True(Alpha(block) < 0.05f);
    }

    [Theory]
    [InlineData(Bot.NavigationMode.once, new[] { 0, 1, 2 })]
    [InlineData(Bot.NavigationMode.loop, new[] { 0, 1, 2, 0, 1 })]
    [InlineData(Bot.NavigationMode.pingpong, new[] { 0, 1, 2, 1, 0, 1 })]
    public void BotWalksItsPointsInOrderWithItsSound(Bot.NavigationMode mode, int[] order)
    {
        Host.Reset(null, "scene");
        Vector3[] points = { At(0, 0), At(2, 0), At(2, 2) };
        Bot bot = PatrolBot(mode, points);
        AudioSource sound = bot.GetComponent<AudioSource>();
        List<int> visited = new List<int> { 0 };
        // 700 frames of 0.02 s give 14 s; visited starts at 0 and gains a point's index whenever
        // the bot stands exactly on a patrol point other than the last one recorded.
        for (int frame = 0; frame < 700; frame++)
        {
            Run.For(0.02f);
            int at = System.Array.FindIndex(points, p => p == bot.transform.position);
            if (at >= 0 && at != visited.Last()) visited.Add(at);
            if (frame == 50) Assert.True(sound.isPlaying);
        }
        // For once, visited must hold exactly the three points, so the bot has stopped, and its
        // sound must have stopped too. In the other modes the count check holds trivially, only
        // the first entries are compared, and the sound must still be playing.
        Assert.Equal(order, visited.Take(order.Length));
        Assert.Equal(order.Length, mode == Bot.NavigationMode.once ? visited.Count : order.Length);
        Assert.Equal(mode != Bot.NavigationMode.once, sound.isPlaying);
    }

    [Fact]
    public void PausedBotHaltsItsLegAndResumes()
    {
        Host.Reset(null, "scene");
        Bot bot = PatrolBot(Bot.NavigationMode.loop, At(0, 0), At(2, 0));
        Run.For(2.5f);
        bot.OnPause();
        Vector3 halted = bot.transform.position;
        Run.For(3);
        // The bot must not move during the 3 s pause; after resuming it must lose more than 0.4 in
        // x within 0.5 s, which means it is heading back toward (0, 0).
        Assert.True(bot.transform.position == halted);
        bot.OnResume();
        Run.For(0.5f);
        Assert.True(bot.transform.position.x < halted.x - 0.4f);
    }

    [Fact]
    public void BotKillsThePlayerButNotAnotherBody()
    {
        Host.Reset(BuildLevel, Scenes);
        Host.Load(2);
        Transform bot = Object.FindObjectOfType<Bot>().transform;
        // A crate with its own Rigidbody overlaps the bot while the player is elsewhere, and the
        // player must survive, so the bot's contact with another body does not kill the player.
        GameObject crate = Make("Crate", null, bot.position);
        Box(crate, Vector3.zero, Vector3.one, false);
        crate.AddComponent<Rigidbody>();
        crate.SetActive(true);
        PlayerController before = PlayerController.Instance;
        Run.For(0.1f);
        Assert.True(before);
        before.transform.position = bot.position;
        Run.For(0.02f);
        Assert.False(before);
        Assert.True(PlayerController.Instance);
    }

    static BotMovement Chaser(float followDistance, float groundDepth)
    {
        new GameObject("GameManager").AddComponent<GameManager>();
        // The ground box is groundDepth long and centred at groundDepth / 2 - 5, so it runs from z
        // -5 to groundDepth - 5: -5..15 for depth 20, or -5..1 for depth 6.
        GameObject ground = Make("Ground", null, new Vector3(0, 0, groundDepth / 2 - 5));
        Box(ground, Vector3.zero, new Vector3(10, 1, groundDepth), false);
        ground.SetActive(true);
        GameObject bot = Make("Chaser", null, At(0, 0));
        Box(bot, new Vector3(0, 0.5f, 0), new Vector3(0.8f, 1, 0.8f), false);
        bot.AddComponent<Rigidbody>();
        Make("Probe", bot.transform, new Vector3(0, 0.1f, 0.5f));
        Make("Range", bot.transform, Vector3.zero);
        BotMovement chaser = bot.AddComponent<BotMovement>();
        chaser.followDistance = followDistance;
        chaser.speed = 1;
        bot.SetActive(true);
        return chaser;
    }

    [Theory]
    [InlineData(1, 4, 20, true)]
    [InlineData(1, -4, 20, false)]
    [InlineData(1, 4, 3, false)]
    public void ChaserTurnsToAPlayerInRangeAndViewAndMoves(float x, float z, float followDistance, bool chases)
    {
        Host.Reset(null, "scene");
        Player().transform.position = At(x, z) + Vector3.up;
        BotMovement chaser = Chaser(followDistance, 20);
        Run.For(1);
        Assert.True(chaser.transform.FindChild("Range").localScale == new Vector3(followDistance * 2, followDistance * 2, 1));
        Vector3 turn = chaser.transform.rotation.eulerAngles;
        Assert.Equal(0, turn.x, 3);
        // For the player at (1, 4), the yaw is atan(1 / 4) = 14.036 degrees, and 1 s at speed 1
        // moves the bot about 0.97. At (1, -4) the player is behind the bot, and with
        // followDistance 3 it is out of reach at sqrt(17) ≈ 4.12, so in both cases the bot neither
        // turns nor moves.
        Assert.Equal(chases ? 14.036f : 0, turn.y, 2);
        Assert.Equal(chases ? 0.97f : 0, Vector3.Distance(chaser.transform.position, At(0, 0)), 1);
    }

    [Fact]
    public void ChaserHaltsAtADropAndBeforeAWall()
    {
        Host.Reset(null, "scene");
        Player().transform.position = At(0, 8);
        BotMovement chaser = Chaser(20, 6);
        Run.For(3);
        // The ground ends at z 1, so the bot halts at z 0.5, where the Probe 0.5 ahead of it
        // reaches the edge.
        Assert.Equal(0.5f, chaser.transform.position.z, 1);
        GameObject wall = Make("Wall", null, At(0, 1.5f));
        Box(wall, Vector3.zero, Vector3.one, false);
        wall.SetActive(true);
        chaser.transform.position = At(0, -2);
        Run.For(3);
        // The wall's box spans z 1..2, right where the ground ends. Halting at 0.3, with the bot's
        // box front at 0.7, rather than at 0.5 shows that the wall stopped the bot.
        Assert.Equal(0.3f, chaser.transform.position.z, 1);
    }

    [Fact]
    public void ChaserKillsAPlayerRightAhead()
    {
        Host.Reset(null, "scene");
        PlayerController player = Player();
        player.transform.position = At(0, 1.5f);
        Chaser(20, 20);
        Run.For(1);
        Assert.False(player);
    }

    static Turret TurretScene(float bulletSpeed, bool wall)
    {
        new GameObject("GameManager").AddComponent<GameManager>();
        Player().transform.position = At(3, 4);
        GameObject bullet = Make("LaserBullet", null, Vector3.zero);
        Box(bullet, Vector3.zero, new Vector3(0.1f, 0.1f, 0.1f), true);
        bullet.AddComponent<LaserBullet>().speed = bulletSpeed;
        Host.Register("Prefabs/LaserBullet", bullet);
        GameObject root = Make("Turret", null, new Vector3(0, 3, 0));
        Box(root, new Vector3(0, 1, 0), new Vector3(1, 2, 1), false);
        root.AddComponent<AudioSource>().clip = new AudioClip { name = "laser", length = 0.2f };
        Transform turretBase = Make("Base", root.transform, Vector3.up).transform;
        Transform weapon = Make("Weapon", turretBase, new Vector3(0, 0.5f, 0)).transform;
        Turret turret = root.AddComponent<Turret>();
        turret.turret = turretBase;
        turret.weapon = weapon;
        turret.weaponHead = Make("Head", weapon, new Vector3(0, 0, 0.5f)).transform;
        if (wall)
        {
            // The wall at (1.5, 2) lies midway on the line from the turret at (0, 0) to the player
            // at (3, 4), and its height of 10 blocks the line at any height.
            GameObject block = Make("Wall", null, At(1.5f, 2));
            Box(block, Vector3.zero, new Vector3(1, 10, 1), false);
            block.SetActive(true);
        }
        root.SetActive(true);
        return turret;
    }

    static int Bullets => Object.FindObjectsOfType<LaserBullet>().Length;

    [Fact]
    public void TurretAimsFiresAndItsBulletKills()
    {
        Host.Reset(i => TurretScene(20, false), "turret");
        Host.Load(0);
        Turret turret = Object.FindObjectOfType<Turret>();
        PlayerController player = PlayerController.Instance;
        Run.For(0.02f);
        // The yaw toward the player at (3, 4) is atan(3 / 4) = 36.87 degrees.
        Assert.Equal(36.87f, turret.turret.rotation.eulerAngles.y, 2);
        Assert.Equal(25.64f, turret.weapon.localEulerAngles.x, 2);
        Assert.Equal(1, Bullets);
        Assert.True(turret.GetComponent<AudioSource>().isPlaying);
        // At speed 20 the bullet covers 10 units in 0.5 s, twice the 5 units of ground distance
        // from the turret to the player.
        Run.For(0.5f);
        Assert.False(player);
        Assert.True(PlayerController.Instance);
    }

    [Fact]
    public void WallHoldsTheTurretsFire()
    {
        Host.Reset(null, "turret");
        TurretScene(20, true);
        Run.For(2);
        Assert.Equal(0, Bullets);
    }

    [Fact]
    public void PausedTurretAimsButHoldsFireAndKeepsItsCooldown()
    {
        Host.Reset(null, "turret");
        Turret turret = TurretScene(0, false);
        Run.For(0.52f);
        Assert.Equal(1, Bullets);
        turret.OnPause();
        PlayerController.Instance.transform.position = At(-3, 4);
        Run.For(2);
        Assert.Equal(1, Bullets);
        // While paused, the turret still turns toward the player moved to (-3, 4), reaching a yaw
        // of 360 - 36.87 = 323.13 degrees, but it fires nothing. After resuming, the next shot
        // comes between 0.4 and 0.6 s later, not at once.
        Assert.Equal(323.13f, turret.turret.rotation.eulerAngles.y, 2);
        turret.OnResume();
        Run.For(0.4f);
        Assert.Equal(1, Bullets);
        Run.For(0.2f);
        Assert.Equal(2, Bullets);
    }

    [Fact]
    public void ClockGroupsSwitchTheirLasersAlternatelyAndHoldWhilePaused()
    {
        Host.Reset(null, "scene");
        GameObject clock = Make("Clock", null, Vector3.zero);
        List<GameObject> lasers = new List<GameObject>();
        for (int g = 0; g < 2; g++)
        {
            GameObject group = Make("Group", clock.transform, Vector3.zero);
            group.AddComponent<I_LaserGroup>();
            for (int l = 0; l < 2; l++) lasers.Add(Make("Laser", group.transform, Vector3.zero));
        }
        ClockGroupActivator activator = clock.AddComponent<ClockGroupActivator>();
        activator.time1 = 1;
        activator.time2 = 2;
        clock.SetActive(true);
        // Off after time1 (1 s), on again after time2 (2 s) more.
        float[] times = { 0.5f, 1, 1, 1 };
        bool[] on = { true, false, false, true };
        for (int i = 0; i < 4; i++)
        {
            Run.For(times[i]);
            Assert.All(lasers, l => Assert.Equal(on[i], l.activeSelf));
        }
        // The on phase began at 3 s and had run for 0.5 s when paused. The lasers hold through the
        // 5 s pause and switch off 0.3 to 0.6 s after resuming, so only the remaining 0.5 s is
        // counted.
        activator.OnPause();
        Run.For(5);
        Assert.True(lasers[0].activeSelf);
        activator.OnResume();
        Run.For(0.3f);
        Assert.True(lasers[0].activeSelf);
        Run.For(0.3f);
        Assert.False(lasers[0].activeSelf);
    }
}
