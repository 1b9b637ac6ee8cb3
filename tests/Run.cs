using UnityEngine;
using Xunit;

// The stand-in keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Run
{
    // Runs frames of 0.02 s for about the given seconds.
    public static void For(float seconds)
    {
        for (int i = 0; i < (int)(seconds * 50 + 0.5f); i++) Host.Frame(0.02f);
    }

    // Presses Escape for one frame, as a player pausing or resuming.
    public static void Escape()
    {
        Host.Hold(KeyCode.Escape);
        Host.Frame(0.02f);
        Host.Hold();
    }
}
