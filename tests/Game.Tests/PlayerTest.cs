// Tests share the one static player, so they run one at a time, each on a fresh player.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class PlayerTest
{
    protected PlayerTest()
    {
        Player.Reset();
        Player.SetScreen(1200, 800);
    }

    /// Runs the frames that the given simulated seconds take.
    protected static void Run(float seconds)
    {
        Player.Step((int)System.Math.Ceiling(seconds / Player.FrameTime));
    }
}
