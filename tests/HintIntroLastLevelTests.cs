/*
 * Checks the hint bar, the intro sequence and the last level, each built from UI, audio and
 * animation components. Time is driven with Run.For, key presses with Host.Press and axes with
 * Host.Axis. Hint parts are found by child index, so Hint must add them in the order background,
 * text, key, text. Scene changes are read from the active build index, counted in the order of the
 * names given to Host.Reset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Example;

public class HintIntroLastLevelTests
{
    // A bar with its four parts: background, text, key image, text.
    static CustomHint Hint()
    {
        GameObject bar = Make("Hint", null, Vector3.zero);
        Make("Background", bar.transform, Vector3.zero).AddComponent<Image>();
        Make("Text", bar.transform, Vector3.zero).AddComponent<Text>();
        GameObject key = Make("Key", bar.transform, Vector3.zero);
        key.AddComponent<Image>();
        key.AddComponent<LayoutElement>();
        Make("Text", bar.transform, Vector3.zero).AddComponent<Text>();
        CustomHint hint = bar.AddComponent<CustomHint>();
        hint.key_E = new Sprite();
        hint.key_SPACE = new Sprite();
        bar.SetActive(true);
        return hint;
    }

    static GameObject Part(CustomHint hint, int index) => hint.transform.GetChild(index).gameObject;
    static string Text(CustomHint hint, int index) => Part(hint, index).GetComponent<Text>().text;
    static float Width(CustomHint hint) => Part(hint, 2).GetComponent<LayoutElement>().preferredWidth;
    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    [Fact]
    public void HintShowsTextKeyAndTextThenHidesAfterFiveSeconds()
    {
        Host.Reset(null, "scene");
        CustomHint hint = Hint();
        Assert.False(hint.IsShown());
        hint.ShowHint("Press/e/to open");
        // The text is split at the slashes: "Press" goes to the first text, e selects key_E shown
        // 32 wide, and "to open" goes to the second text; the space key is 64 wide.
        Assert.Equal("Press", Text(hint, 1));
        Assert.Same(hint.key_E, Part(hint, 2).GetComponent<Image>().sprite);
        Assert.Equal(32, Width(hint));
        Assert.Equal("to open", Text(hint, 3));
        Assert.True(Part(hint, 1).activeSelf && Part(hint, 2).activeSelf && Part(hint, 3).activeSelf);
        // The hint disappears between 4.9 and 5.1 s, and the key part goes with it.
        Run.For(4.9f);
        Assert.True(hint.IsShown());
        Run.For(0.2f);
        Assert.False(hint.IsShown() || Part(hint, 2).activeSelf);
    }

    [Fact]
    public void NewHintReplacesTheShownOneAndRestartsTheCountdown()
    {
        Host.Reset(null, "scene");
        CustomHint hint = Hint();
        hint.ShowHint("Hold/space/to jump");
        Assert.Equal(64, Width(hint));
        Run.For(3);
        // The new hint, shown 3 s in, has no slashes, so only the first text shows. It is still
        // shown 4 s later, at 7 s, which is past the first hint's 5 s, so the countdown restarted.
        hint.ShowHint("Well done");
        Assert.Equal("Well done", Text(hint, 1));
        Assert.False(Part(hint, 2).activeSelf || Part(hint, 3).activeSelf);
        Run.For(4);
        Assert.True(hint.IsShown());
        hint.HideHint();
        Assert.False(hint.IsShown());
    }

    [Fact]
    public void HintStaysItsGivenTimeAndHoldsWhilePaused()
    {
        Host.Reset(null, "scene");
        CustomHint hint = Hint();
        hint.ShowHint("Wait", 2);
        // The hint is shown for 2 s: 1 s runs, the 5 s pause counts for nothing, and it hides
        // between 0.9 and 1.1 s after resuming.
        Run.For(1);
        hint.OnPause();
        Run.For(5);
        hint.OnResume();
        Run.For(0.9f);
        Assert.True(hint.IsShown());
        Run.For(0.2f);
        Assert.False(hint.IsShown());
    }

    static Level_Intro Intro(AudioClip[] prompts)
    {
        PlayerController player = Player();
        // The player starts unable to move, the movie image starts inactive, and the movie lasts 3
        // s, as long as its sound.
        player.movementEnabled = false;
        GameObject intro = Make("Intro", null, Vector3.zero);
        intro.AddComponent<AudioSource>().clip = Clip("movie sound", 3);
        Level_Intro level = intro.AddComponent<Level_Intro>();
        level.player = player;
        GameObject movie = Make("Movie", intro.transform, Vector3.zero);
        movie.SetActive(false);
        level.movieClip = movie.AddComponent<RawImage>();
        level.movieClip.texture = new MovieTexture { duration = 3 };
        level.instruction_pressE.AddRange(prompts);
        level.instruction_walk = Clip("walk", 2);
        level.endClip = Clip("end", 1);
        level.hud_pressE = Make("Press E", intro.transform, Vector3.zero);
        level.hud_wasd = Make("WASD", intro.transform, Vector3.zero);
        level.hud_pressE.SetActive(false);
        level.hud_wasd.SetActive(false);
        intro.SetActive(true);
        return level;
    }

    [Fact]
    public void IntroPlaysMoviePromptsAndWalkCheckThenLoadsLevelSelect()
    {
        Host.Reset(null, "menu", "intro", "levelselect");
        AudioClip[] prompts = { Clip("prompt 1", 1), Clip("prompt 2", 1), Clip("prompt 3", 1) };
        Level_Intro intro = Intro(prompts);
        AudioSource audio = intro.GetComponent<AudioSource>();
        Run.For(2);
        Assert.True(audio.clip.name == "movie sound" && intro.movieClip.color.a == 1);
        // The movie ends at 3 s; each prompt lasts 1 s and the next starts 2.5 s after.
        float[] times = { 1.5f, 2, 1.5f, 3.5f, 2, 1.5f };
        AudioClip[] clips = { prompts[0], prompts[0], prompts[1], prompts[2], prompts[2], prompts[2] };
        for (int i = 0; i < times.Length; i++)
        {
            Run.For(times[i]);
            Assert.Same(clips[i], audio.clip);
            Assert.Equal(i % 3 != 1, audio.isPlaying);
        }
        Assert.Equal(0, intro.movieClip.color.a);
        Assert.True(intro.hud_pressE.activeSelf);
        Host.Press("Action");
        Run.For(0.02f);
        Assert.True(intro.player.movementEnabled && intro.hud_wasd.activeSelf && !intro.hud_pressE.activeSelf);
        Assert.Equal("walk", audio.clip.name);
        // Each axis is pushed each way for one frame, and after all four pushes the WASD HUD must
        // be hidden.
        foreach (string axis in new[] { "Horizontal", "Vertical" })
            foreach (float value in new[] { 1f, -1f })
            {
                Host.Axis(axis, value);
                Run.For(0.02f);
                Host.Axis(axis, 0);
            }
        Assert.False(intro.hud_wasd.activeSelf);
        // The 2 s walk clip ends and the 1 s end clip follows; after it, scene 2, the level
        // select, becomes active.
        Run.For(2.1f);
        Assert.Equal("end", audio.clip.name);
        Run.For(1);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void IntroStartLevelJumpsToThePromptAtFullVolume()
    {
        Host.Reset(null, "scene");
        AudioClip[] prompts = { Clip("prompt 1", 1), Clip("prompt 2", 1) };
        Level_Intro intro = Intro(prompts);
        AudioSource audio = intro.GetComponent<AudioSource>();
        audio.volume = 0.3f;
        Run.For(0.5f);
        intro.StartLevel();
        // Half a second into the movie, StartLevel plays the first prompt at once and resets the
        // lowered volume to 1.
        Assert.True(audio.clip == prompts[0] && audio.isPlaying && audio.volume == 1);
    }

    [Fact]
    public void LastLevelFadesFreesThenDoubtsAndReturnsToTheMenu()
    {
        Host.Reset(null, "menu", "last level");
        Host.Load(1);
        new GameObject("GameManager").AddComponent<GameManager>();
        Transform player = Player().transform;
        CustomHint hint = Hint();
        GameObject second = Make("Second camera", null, Vector3.zero);
        second.AddComponent<Camera>();
        Image background = new GameObject("Background").AddComponent<Image>();
        GameObject last = Make("Last level", null, Vector3.zero);
        Animation fade = last.AddComponent<Animation>();
        fade.clip = new AnimationClip { name = "backgroundFade", length = 2 };
        LastLevel level = last.AddComponent<LastLevel>();
        level.background = background;
        level.camera = second;
        level.alpha = 0.6f;
        last.SetActive(true);
        Host.Axis("Vertical", 1);
        Run.For(9.9f);
        Assert.Equal(1, background.color.a);
        Run.For(0.5f);
        // The background stays opaque until some time between 9.9 and 10.4 s, then drops to the
        // level's alpha of 0.6.
        Assert.Equal(0.6f, background.color.a);
        float z = player.position.z;
        Run.For(2);
        // Vertical has been held at 1 since the start, yet the player's z stays fixed for 2 s, and
        // the freedom hint shows.
        Assert.Equal(z, player.position.z);
        Assert.Equal("You are free now", Text(hint, 1));
        Run.For(9.5f);
        Assert.True(hint.IsShown());
        Run.For(0.5f);
        // The first hint is still shown 9.5 s later and is then replaced. At that point the fade
        // animation plays backwards, the second camera is active and the player's first child is
        // inactive.
        Assert.Equal("Or are you?", Text(hint, 1));
        Assert.True(fade.isPlaying && fade["backgroundFade"].speed < 0);
        Assert.True(second.activeSelf && !player.GetChild(0).gameObject.activeSelf);
        Run.For(4);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Run.For(0.6f);
        // The menu loads between 4 and 4.6 s after the second hint, and the game records every
        // level as completed.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(GameSettings.ALL_LEVELS_COMPLETED, GameSettings.GetLastCompletedLevel());
    }
}
