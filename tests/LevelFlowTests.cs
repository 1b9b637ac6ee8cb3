/*
 * Drives whole scenes frame by frame to check the level flow: elevators opening, closing and
 * carrying the player between build indices, saved progress and speedrun times, the speedrun clock
 * and elevator music across loads, pausing, dying and the level changer. Every test starts with
 * Host.Reset, given a scene builder and scene list, then loads a build index and feeds axis and
 * key input between runs of 0.02 s frames. The helpers locate elevators, the current player and a
 * new speedrun clock, and script the walk into the level-end elevator that several tests share.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Example;

public class LevelFlowTests
{
    /// <summary>
    /// Single throws unless exactly one elevator of the type is loaded, so each caller also relies
    /// on a level holding one of it.
    /// </summary>
    static ElevatorController Find(ElevatorController.ElevatorType type) =>
        Object.FindObjectsOfType<ElevatorController>().Single(e => e.elevatorType == type);

    /// <summary>
    /// A property read on each use, so after a reload or death it follows the current
    /// PlayerController.Instance and not a destroyed one.
    /// </summary>
    static Transform Player => PlayerController.Instance.transform;

    static void Level(int index)
    {
        Host.Reset(BuildLevel, Scenes);
        Host.Load(index);
    }

    // The example level's ride: walk up to the level-end elevator, press Action, step in and stand.
    static void WalkToElevatorAndOpen()
    {
        // Forward for 2 s (100 frames) reaches the elevator, one frame runs with Action pressed,
        // and 0.4 s (20 frames) more carries the player through the opening doors.
        Host.Axis("Vertical", 1);
        Run.For(2);
        Host.Axis("Vertical", 0);
        Host.Press("Action");
        Run.For(0.02f);
        Host.Axis("Vertical", 1);
        Run.For(0.4f);
        Host.Axis("Vertical", 0);
    }

    static SpeedrunClock Clock()
    {
        // Made before any level load and run for one frame; later asserts check that it is carried
        // across scene loads.
        GameObject clock = new GameObject("Speedrun clock") { tag = "Speedrun" };
        SpeedrunClock speedrun = clock.AddComponent<SpeedrunClock>();
        Run.For(0.02f);
        return speedrun;
    }

    [Fact]
    public void StartElevatorPlacesPlayerOpensAndClosesBehindThemOnce()
    {
        Host.Reset(BuildLevel, Scenes);
        // Set before the load: the test expects the player at the start elevator's position plus
        // the first vector, at yaw 45, with the camera child pitched 20.
        GameSettings.SetPlayerPosition(new Vector3(0.5f, 0, -0.5f), 20, new Vector3(1.5f, 1.6f, 0.5f));
        Host.Load(3);
        ElevatorController start = Find(ElevatorController.ElevatorType.levelStart);
        Assert.True(Player.position == start.transform.position + new Vector3(0.5f, 0, -0.5f));
        Assert.Equal(45, Player.rotation.eulerAngles.y, 3);
        Assert.Equal(20, Player.GetChild(0).localEulerAngles.x, 3);
        // After 0.1 s (5 frames) the doors play forward, opening, and the start elevator's logo is
        // grey.
        Run.For(0.1f);
        Animation door = start.door.GetComponent<Animation>();
        Assert.True(door.isPlaying && door["door"].speed > 0);
        Assert.Equal(Color.grey, start.doorLogo.color);
        Run.For(1);
        // 0.6 s (30 frames) forward takes the player out and the doors play backward, closing.
        Host.Axis("Vertical", 1);
        Run.For(0.6f);
        Assert.True(door.isPlaying && door["door"].speed < 0);
        // Back into the cabin and out again: the doors stay as they are.
        Host.Axis("Vertical", 0);
        Run.For(0.6f);
        Host.Axis("Vertical", -1);
        Run.For(0.8f);
        // The player is back inside the cabin; walking out again must not restart the door
        // animation, so they close only once.
        Assert.True(Player.position.x < 6 && Player.position.z < 1);
        Host.Axis("Vertical", 1);
        Run.For(0.6f);
        Assert.False(door.isPlaying);
    }

    [Fact]
    public void LevelEndRideSavesProgressAndPlacesPlayerAlikeInTheNextLevel()
    {
        Level(2);
        ElevatorController end = Find(ElevatorController.ElevatorType.levelEnd);
        // Turning the elevator to +x shows that the offset and yaw carried to the next level are
        // taken relative to each elevator's rotation.
        end.transform.rotation = Quaternion.Euler(0, 90, 0);
        WalkToElevatorAndOpen();
        Assert.True(end.door.GetComponent<Animation>().isPlaying);
        // Out and in again: the doors wait a full second from the return.
        Run.For(0.5f);
        Host.Axis("Vertical", -1);
        Run.For(0.4f);
        Host.Axis("Vertical", 1);
        Run.For(0.4f);
        Host.Axis("Vertical", 0);
        // This yaw of 30 and pitch of 15, set inside the cabin, are what the next level must
        // reproduce.
        Player.rotation = Quaternion.Euler(0, 30, 0);
        Player.GetChild(0).localEulerAngles = new Vector3(15, 0, 0);
        // After 1.2 s (60 frames) the ride is still waiting in scene 2; after 0.4 s more (80
        // frames in all) scene 3 is loaded.
        Run.For(1.2f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Run.For(0.4f);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        // Leaving scene 2 records level 1, so a level's build index is its number plus one.
        Assert.Equal(1, GameSettings.GetLastCompletedLevel());
        // 0.8 behind an elevator turned to +x is 0.8 along its right, and yaw 30 is 60 to its left.
        Assert.True(Player.position == Find(ElevatorController.ElevatorType.levelStart).transform.position + new Vector3(0.8f, 0, 0));
        Assert.Equal(300, Player.rotation.eulerAngles.y, 3);
        Assert.Equal(15, Player.GetChild(0).localEulerAngles.x, 3);
    }

    [Fact]
    public void SpeedrunRideStoresTheTimeAndLoadsTheMenu()
    {
        Host.Reset(BuildLevel, Scenes);
        SpeedrunClock clock = Clock();
        Host.Load(2);
        WalkToElevatorAndOpen();
        // 1.6 s (80 frames) finishes the ride; with a clock present it loads the menu at index 0,
        // stores the time under level1, leaves the last completed level at 0 and destroys the
        // clock.
        Run.For(1.6f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("0:03", PlayerPrefs.GetString("level1"));
        Assert.Equal(0, GameSettings.GetLastCompletedLevel());
        Assert.False(clock);
    }

    [Theory]
    [InlineData(-1, 2)]
    [InlineData(2, 4)]
    public void LevelSelectRideLoadsTheLevelAfterTheLastCompleted(int completed, int loaded)
    {
        // Index 1 is left unbuilt so the test places its own GameManager, player and level-select
        // elevator.
        Host.Reset(i => { if (i != 1) BuildLevel(i); }, Scenes);
        // With -1 nothing is set and the default of 0 leads to level 1 at index 2; after level 2
        // the ride goes to level 3 at index 4.
        if (completed >= 0) GameSettings.SetLastCompletedLevel(completed);
        new GameObject("GameManager").AddComponent<GameManager>();
        Player();
        ElevatorController select = Elevator(ElevatorController.ElevatorType.levelSelect, new Vector3(0, 0.5f, 8));
        Run.For(0.02f);
        // The level-select logo is red, where a start elevator's is grey.
        Assert.Equal(Color.red, select.doorLogo.color);
        WalkToElevatorAndOpen();
        Run.For(1.6f);
        Assert.Equal(loaded, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SpeedrunClockSurvivesLoadsRestartsOnLevelsAndHoldsWhilePaused()
    {
        Host.Reset(BuildLevel, Scenes);
        SpeedrunClock clock = Clock();
        Host.Load(1);
        Host.Frame(5);
        // On scene 1 the HUD timer is hidden.
        Assert.False(HUD.Instance.timer.gameObject.activeSelf);
        Host.Load(2);
        // 125.7 s reads 2:05: two minutes and five seconds, with the fraction dropped.
        Host.Frame(125.7f);
        Assert.Equal("2:05", HUD.Instance.timer.text);
        Run.Escape();
        // Ten seconds while paused leave the display unchanged.
        Host.Frame(10);
        Assert.Equal("2:05", HUD.Instance.timer.text);
        Run.Escape();
        // Loading scene 3 restarts the count, so 61 s reads 1:01, Stop returns that text, and a
        // frame later the clock is gone.
        Host.Load(3);
        Host.Frame(61);
        Assert.True(clock);
        Assert.Equal("1:01", HUD.Instance.timer.text);
        Assert.Equal("1:01", clock.Stop());
        Run.For(0.02f);
        Assert.False(clock);
    }

    [Fact]
    public void DyingReloadsTheLevelAfterResettingTheClock()
    {
        Host.Reset(BuildLevel, Scenes);
        SpeedrunClock clock = Clock();
        Host.Load(2);
        Host.Frame(5);
        PlayerController before = PlayerController.Instance;
        // Die destroys the old player and reloads scene 2 within a frame; a second Die with no
        // frame run leaves Stop at 0:00, so the reset happens inside the call.
        GameManager.Instance.Die();
        Run.For(0.02f);
        Assert.False(before);
        Assert.True(PlayerController.Instance);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Host.Frame(5);
        GameManager.Instance.Die();
        Assert.Equal("0:00", clock.Stop());
    }

    [Fact]
    public void EscapePausesEveryLifecycleAndPressedAgainResumes()
    {
        Level(2);
        Transform bot = Object.FindObjectOfType<Bot>().transform;
        Run.For(0.1f);
        Run.Escape();
        Vector3 player = Player.position, patrol = bot.position;
        Host.Axis("Vertical", 1);
        Run.For(0.5f);
        // With the game paused, half a second of forward input moves neither the player nor the
        // patrolling bot.
        Assert.True(Player.position == player && bot.position == patrol);
        Run.Escape();
        Run.For(0.5f);
        // After resuming, the same 0.5 s moves the player over 1 along z and the bot over 0.4
        // along x.
        Assert.True(Player.position.z > player.z + 1 && bot.position.x > patrol.x + 0.4f);
    }

    [Fact]
    public void PlayerWalksOnlyWhileMovementIsOn()
    {
        Host.Reset(null, "scene");
        PlayerController player = Player();
        // With movement off, 1 s of right input leaves x at 0; after EnableMovement the same
        // second reaches x = 3.
        player.movementEnabled = false;
        Host.Axis("Horizontal", 1);
        Run.For(1);
        Assert.Equal(0, player.transform.position.x, 3);
        player.EnableMovement();
        Run.For(1);
        Assert.Equal(3, player.transform.position.x, 3);
    }

    [Fact]
    public void ElevatorMusicFollowsThenSitsAboveTheStartElevatorAndGoesOutOfRange()
    {
        Host.Reset(BuildLevel, Scenes);
        GameObject music = new GameObject("Elevator music");
        // The test expects the music destroyed once the player is moved to z = 25, beyond this
        // distance from where it sits.
        music.AddComponent<AudioSource>().maxDistance = 20;
        music.AddComponent<ElevatorMusic>();
        Host.Load(1);
        Host.Axis("Vertical", 1);
        Run.For(0.5f);
        Host.Axis("Vertical", 0);
        Run.For(0.02f);
        // On scene 1 the music moves with the player.
        Assert.True(music.transform.position == Player.position && Player.position.z > 1);
        Host.Load(2);
        Run.For(0.5f);
        // On scene 2 it stays one unit above the start elevator.
        Assert.True(music.transform.position == Find(ElevatorController.ElevatorType.levelStart).transform.position + Vector3.up);
        Player.position = new Vector3(5, 0.5f, 25);
        Run.For(0.02f);
        Assert.False(music);
    }

    [Theory]
    [InlineData(15, 15)]
    [InlineData(2, 0)]
    public void ElevatorMusicGoesOnTheLastLevelAndInTheMenuAfterALevel(int first, int then)
    {
        Host.Reset(BuildLevel, Scenes);
        GameObject music = new GameObject("Elevator music");
        music.AddComponent<AudioSource>();
        music.AddComponent<ElevatorMusic>();
        // The menu at the start keeps the music; loading 15 then 15, or 2 then the menu at 0,
        // destroys it.
        Host.Load(0);
        Run.For(0.02f);
        Assert.True(music);
        Host.Load(first);
        Host.Load(then);
        Run.For(0.02f);
        Assert.False(music);
    }

    [Fact]
    public void EndLevelPlatformLoadsItsLevelWhenThePlayerEnters()
    {
        Level(2);
        GameObject platform = Make("Platform", null, new Vector3(5, 0.5f, 3));
        Box(platform, Vector3.zero, Vector3.one, true);
        platform.AddComponent<EndLevelPlatform>().nextLevel = 4;
        platform.SetActive(true);
        // Standing still for 0.5 s keeps scene 2, so only entering the platform loads; 1 s forward
        // reaches it and scene 4 loads.
        Run.For(0.5f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Host.Axis("Vertical", 1);
        Run.For(1);
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
    }

    [Theory]
    [InlineData(KeyCode.Alpha0, 0)]
    [InlineData(KeyCode.Alpha1, 1)]
    [InlineData(KeyCode.Alpha2, 2)]
    [InlineData(KeyCode.Alpha3, 3)]
    public void LevelChangerLoadsTheHeldNumber(KeyCode key, int index)
    {
        Host.Reset(null, Scenes);
        Host.Load(4);
        new GameObject("Level changer").AddComponent<LevelChanger>();
        Run.For(0.02f);
        // Holding a number key loads that build index within one frame.
        Host.Hold(key);
        Run.For(0.02f);
        Assert.Equal(index, SceneManager.GetActiveScene().buildIndex);
    }
}
