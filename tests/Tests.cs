// The game's jobs, played through the start (example/) as a player gives input, and read back
// from the game's own objects.
using NUnit.Framework;
using UnityEngine;

public class Jobs
{
    // From the main menu into the level, past the scripts' Start.
    static void Level(bool pads = false)
    {
        Game.Start(pads);
        Game.Play("JoyA");
        Game.Play("");
    }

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

    [Test]
    public void GamePadPlayersSteerAndSwitchWithTheirOwnPads()
    {
        Level(pads: true);
        Game.Play("50 Joy1_Axis_2");
        Assert.That(Game.Ship.transform.position.z, Is.GreaterThan(1));

        Game.Play("Joystick2Button1");
        Assert.That(Game.Players[0].currentControl, Is.EqualTo(PlayerController.ControlPanel.Nav));
        Assert.That(Game.Players[1].currentControl, Is.EqualTo(PlayerController.ControlPanel.Action));
        Game.Play("Joystick1Button1");
        Assert.That(Game.Players[0].currentControl, Is.EqualTo(PlayerController.ControlPanel.Sonar));
    }

    [Test]
    public void BackInputIsDroppedAndSpeedStaysCappedWhateverTheHeading()
    {
        Level();
        Game.Play("50 P1Vertical=-1");
        Assert.That(Game.Ship.transform.position, Is.EqualTo(Vector3.zero));

        Game.Play("90 P1Horizontal");
        Assert.That(Game.Ship.transform.rotation.eulerAngles.y, Is.EqualTo(180).Within(0.1));
        Game.Play("200 P1Vertical");
        Assert.That(Game.Ship.GetComponent<Rigidbody>().velocity.magnitude, Is.LessThanOrEqualTo(Game.Ship.maxSpeed + 0.2f));
    }
}
