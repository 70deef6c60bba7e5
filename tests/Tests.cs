// The game's jobs, played through the start (example/) as a player gives input, and read back
// from the game's own objects.
using NUnit.Framework;
using UnityEngine;

public class Jobs
{
    [Test]
    public void MainMenuPlayLoadsTheLevelAndQuitEndsTheGame()
    {
        Game.Start();
        Game.Play("JoyA");
        Assert.That(StandInHost.Scene, Is.EqualTo(1));

        Game.Start();
        Game.Play("JoyB");
        Assert.That(StandInHost.QuitRequested, Is.True);
        Assert.That(StandInHost.Scene, Is.EqualTo(0));
    }
}
