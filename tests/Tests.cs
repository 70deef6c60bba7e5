// The game's jobs, played through the start (example/) as a player gives input, and read back
// from the game's own objects.
using System.Linq;
using NUnit.Framework;
using UnityEngine;
using Panel = PlayerController.ControlPanel;

/// <summary>
/// Every test calls Game.Start, directly or through Level, before any Game.Play, and reads its
/// results from the game's objects and from StandInHost.
/// </summary>
public class Jobs
{
    // From the main menu into the level, past the scripts' Start.
    static void Level(bool pads = false)
    {
        // The pad test passes true to get game-pad players; all other tests keep the default.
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

        // The second Game.Start brings back the main menu, so JoyB is pressed there: it asks to
        // quit and leaves scene 0 loaded.
        Game.Start();
        Game.Play("JoyB");
        Assert.That(StandInHost.QuitRequested, Is.True);
        Assert.That(StandInHost.Scene, Is.EqualTo(0));
    }

    [Test]
    public void GamePadPlayersSteerAndSwitchWithTheirOwnPads()
    {
        Level(pads: true);
        // Pad 1's axis input alone has to carry the ship forward past z = 1.
        Game.Play("50 Joy1_Axis_2");
        Assert.That(Game.Ship.transform.position.z, Is.GreaterThan(1));

        // Pad 2's button switches only player 2, from Sonar to the free Action panel, while player
        // 1 stays on Nav. Pad 1's button then takes the Sonar panel that player 2 handed back.
        Game.Play("Joystick2Button1");
        Assert.That(Game.Players[0].currentControl, Is.EqualTo(Panel.Nav));
        Assert.That(Game.Players[1].currentControl, Is.EqualTo(Panel.Action));
        Game.Play("Joystick1Button1");
        Assert.That(Game.Players[0].currentControl, Is.EqualTo(Panel.Sonar));
    }

    [Test]
    public void SteeringPushesAlongTheHeadingTurnsAndDropsBackInput()
    {
        Level();
        // Reverse thrust is dropped, so the ship must still sit exactly at the origin.
        Game.Play("50 P1Vertical=-1");
        Assert.That(Game.Ship.transform.position, Is.EqualTo(Vector3.zero));

        // The right turn and the shorter left turn after it leave the ship at a yaw of 90 degrees.
        Game.Play("90 P1Horizontal");
        Game.Play("45 P1Horizontal=-1");
        Assert.That(Game.Ship.transform.rotation.eulerAngles.y, Is.EqualTo(90).Within(0.1));
        // The further right turn matches the net turn above, so the heading reaches 180 degrees.
        // Forward thrust then drives the ship along negative z, below -15.
        Game.Play("45 P1Horizontal");
        Game.Play("200 P1Vertical");
        Assert.That(Game.Ship.transform.position.z, Is.LessThan(-15));
        // After the long push, speed may exceed maxSpeed by at most 0.2.
        Assert.That(Game.Ship.GetComponent<Rigidbody>().velocity.magnitude, Is.LessThanOrEqualTo(Game.Ship.maxSpeed + 0.2f));
    }

    [Test]
    public void SwitchHandsBackThePanelAndTakesTheFreeOne()
    {
        Level();
        PlayerController p1 = Game.Players[0], p2 = Game.Players[1];
        // The free panel is static, so both players share it. At the start, P1 holds Nav and P2
        // holds Sonar, which leaves Action free.
        Assert.That((p1.currentControl, p2.currentControl, PlayerController.freePanel), Is.EqualTo((Panel.Nav, Panel.Sonar, Panel.Action)));

        // P1 hands Nav back as the new free panel and takes Action. The held panel turns red with
        // the P1 label, the returned one turns gray with no label, and the UI icon changes to
        // attackIcon.
        Game.Play("P1Switch");
        Assert.That((p1.currentControl, PlayerController.freePanel), Is.EqualTo((Panel.Action, Panel.Nav)));
        Assert.That(p1.actionPanel.GetComponent<Renderer>().material.color, Is.EqualTo(Color.red));
        Assert.That(p1.actionPanel.GetComponentInChildren<TextMesh>().text, Is.EqualTo("P1"));
        Assert.That(p1.shipPanel.GetComponent<Renderer>().material.color, Is.EqualTo(Color.gray));
        Assert.That(p1.shipPanel.GetComponentInChildren<TextMesh>().text, Is.Empty);
        Assert.That(p1.UIControlDisplay.sprite, Is.SameAs(p1.attackIcon));

        // P1's input now turns the cannon and no longer sails the ship.
        Game.Play("10 P1Vertical P1Horizontal");
        Assert.That(Game.Ship.transform.position, Is.EqualTo(Vector3.zero));
        // An up vector with x above 0.1 shows that the cannon turned under P1's input.
        Assert.That(Game.Cannon.transform.up.x, Is.GreaterThan(0.1));

        // P2 gives up Sonar, which becomes free, and takes the Nav panel that P1 left.
        Game.Play("P2Switch");
        Assert.That((p2.currentControl, PlayerController.freePanel), Is.EqualTo((Panel.Nav, Panel.Sonar)));
        Assert.That(p2.shipPanel.GetComponent<Renderer>().material.color, Is.EqualTo(Color.green));
        Assert.That(p2.UIControlDisplay.sprite, Is.SameAs(p2.navIcon));
    }

    [Test]
    public void CannonFiresPooledBulletsTwiceASecondThatReturnAfterFourSeconds()
    {
        Level();
        // P2 starts on Sonar, so it has to switch to the free Action panel before P2Action fires
        // the cannon.
        Game.Play("P2Switch");
        Game.Play("P2Action");
        GameObject first = Game.Cannon.AllBullets[0];
        // Fire held through the next twenty leaves only one bullet active, and the first bullet
        // has already travelled past z = 5.
        Game.Play("20 P2Action");
        Assert.That(Game.Cannon.AllBullets.Count(b => b.activeSelf), Is.EqualTo(1));
        Assert.That(first.transform.position.z, Is.GreaterThan(5));

        // The fourth shot finds every bullet out and grows the pool; later shots reuse returned ones.
        Game.Play("80 P2Action");
        // Three bullets were out when the fourth shot came, so the pool grew to four.
        Assert.That(Game.Cannon.AllBullets, Has.Count.EqualTo(4));
        // Once the first bullet has been switched off and returned, the next shots reuse the pool,
        // and it stays at four.
        Game.Play("100");
        Assert.That(first.activeSelf, Is.False);
        Game.Play("50 P2Action");
        Assert.That(Game.Cannon.AllBullets, Has.Count.EqualTo(4));
    }

    [Test]
    public void BulletsSinkEnemiesOnceEachAndTheLastKillWins()
    {
        Level();
        Game.Play("P2Switch");
        Enemy first = Game.Enemies[0];
        // The first enemy is moved to z = 20, straight into the path of the shot.
        first.transform.position = new Vector3(0, 0, 20);
        Game.Play("P2Action");
        Game.Play("45");
        BulletController shot = Game.Cannon.AllBullets[0].GetComponent<BulletController>();
        // The hit shows the bullet's Explosion, sets the Exploder light's range to 15 and makes
        // the enemy counter read 1.
        Assert.That(shot.Explosion.activeSelf, Is.True);
        Assert.That(shot.Exploder.GetComponent<Light>().range, Is.EqualTo(15));
        Assert.That(GameManager.gm.enemyCounter.text, Is.EqualTo("1"));

        // Destroying the already hit enemy by hand must not count it again. Afterwards the counter
        // still reads 1, one Tombstone exists, and the explosion light has faded to range 0.
        first.GetComponent<DestroyOnShot>().DestroyThis();
        Game.Play("30");
        // The cast uses the stub's operator, which gives false for a destroyed object.
        Assert.That((bool)first, Is.False);
        Assert.That(GameObject.FindGameObjectsWithTag("Tombstone"), Has.Length.EqualTo(1));
        Assert.That(GameManager.gm.enemyCounter.text, Is.EqualTo("1"));
        Assert.That(shot.Exploder.GetComponent<Light>().range, Is.EqualTo(0));

        // Sinking the second enemy the same way is the last kill: the win menu shows and time
        // stops.
        Game.Enemies[1].transform.position = new Vector3(0, 0, 20);
        Game.Play("P2Action");
        Game.Play("45");
        Assert.That(GameManager.gm.gameWonMenu.activeSelf, Is.True);
        Assert.That(Time.timeScale, Is.EqualTo(0));
        // Cancel after a win must not open the pause menu.
        Game.Play("Cancel");
        Assert.That(GameManager.gm.pauseMenu.activeSelf, Is.False);
    }

    [Test]
    public void SonarFindsEnemiesInItsZoneFromTwoSecondsAndRestsEightSeconds()
    {
        Level();
        Enemy near = Game.Enemies[0];
        // Only the first enemy is moved into the sonar's zone. The second stays where the level
        // put it and must never be found.
        near.transform.position = new Vector3(0, 0, 36);
        SonarControl sonar = Game.Sonar;
        // P2 holds Sonar from the start, so P2Action pings at once. The ping fires the Nova and
        // SonarLight triggers and plays both particle systems.
        Game.Play("P2Action");
        Game.Play("");
        Assert.That(sonar.Sonar.triggers, Is.EqualTo(new[] { "Nova" }));
        Assert.That(sonar.LightCone.triggers, Is.EqualTo(new[] { "SonarLight" }));
        Assert.That(sonar.particles.isPlaying && sonar.SonarExplosion.isPlaying, Is.True);

        // Detection takes about two seconds: at "95" the outline has no trigger yet, and after six
        // more it shows Halo.
        Game.Play("95 P2Action");
        Assert.That(near.DetectionOutline.triggers, Is.Empty);
        Game.Play("6");
        Assert.That(near.DetectionOutline.triggers, Is.EqualTo(new[] { "Halo" }));
        Assert.That(Game.Enemies[1].DetectionOutline.triggers, Is.Empty);

        // While the sonar rests, held fire sends no second Nova and SonarDetect is off, but the
        // found enemy stays shown. The ping after "10" more is the first one the rest allows.
        Game.Play("295 P2Action");
        Assert.That(sonar.Sonar.triggers, Has.Count.EqualTo(1));
        Assert.That(sonar.SonarDetect.activeSelf, Is.False);
        Assert.That(near.EnemyMesh.activeSelf, Is.True);
        Game.Play("10 P2Action");
        Assert.That(sonar.Sonar.triggers, Has.Count.EqualTo(2));
        // By the end of "210" the enemy's mesh is hidden again.
        Game.Play("210");
        Assert.That(near.EnemyMesh.activeSelf, Is.False);
    }

    [Test]
    public void EnemiesChaseStopToFireEveryTenSecondsAndIdleWhenTheShipGetsAway()
    {
        Level();
        Enemy enemy = Game.Enemies[0];
        // At z = -31 the enemy acquires the ship within a single update.
        enemy.transform.position = new Vector3(0, 0, -31);
        Game.Play("");
        Assert.That(enemy.state, Is.EqualTo(State.Acquired));
        // After "300" the enemy stops to shoot. Each shot that lands takes one life: 3 become 2
        // after "100", and 2 become 1 after "500".
        Game.Play("300");
        Assert.That(enemy.state, Is.EqualTo(State.Shooting));
        Game.Play("100");
        Assert.That(Game.Ship.lives, Is.EqualTo(2));
        Game.Play("500");
        Assert.That(Game.Ship.lives, Is.EqualTo(1));

        // Sailing forward toward +z pulls away from the enemy. It first drops back to Acquired,
        // then to Idle once the gap is larger.
        Game.Play("150 P1Vertical");
        Assert.That(enemy.state, Is.EqualTo(State.Acquired));
        Game.Play("450 P1Vertical");
        Assert.That(enemy.state, Is.EqualTo(State.Idle));
    }

    // An enemy bullet fired where the ship is.
    static void HitShip()
    {
        // A copy of the first enemy's bullet prefab is shot at the ship's own position, and one
        // Play lets the hit land.
        GameObject bullet = Object.Instantiate(Game.Enemies[0].Cannon.BulletPrefab);
        bullet.GetComponent<EnemyBulletController>().ShootBullet(Game.Ship.transform.position, 0, Quaternion.identity);
        Game.Play("");
    }

    [Test]
    public void EnemyHitsCostALifeSparedForTwoSecondsUntilTheGameIsLost()
    {
        Level();
        ShipController ship = Game.Ship;
        // The first hit turns 3 lives into 2, switches off the third heart and gives the boat box
        // the semi-ruined material.
        HitShip();
        Assert.That(ship.lives, Is.EqualTo(2));
        Assert.That(ship.hearts.Select(h => h.gameObject.activeSelf), Is.EqualTo(new[] { true, true, false }));
        Assert.That(ship.boatBox.GetComponent<Renderer>().material, Is.SameAs(ship.semiRuinedMaterial));

        // A hit "90" later falls inside the two-second grace and costs nothing. After "10" more,
        // the next hit takes the second life and swaps the regular model for the ruined one.
        Game.Play("90");
        HitShip();
        Assert.That(ship.lives, Is.EqualTo(2));
        Game.Play("10");
        HitShip();
        Assert.That(ship.lives, Is.EqualTo(1));
        Assert.That((ship.regModel.activeSelf, ship.ruinedModel.activeSelf), Is.EqualTo((false, true)));

        // The last hit clears every heart, shows the game-over menu and stops time.
        Game.Play("101");
        HitShip();
        Assert.That(ship.hearts.Any(h => h.gameObject.activeSelf), Is.False);
        Assert.That(GameManager.gm.gameOverMenu.activeSelf, Is.True);
        Assert.That(Time.timeScale, Is.EqualTo(0));
    }

    [Test]
    public void CancelPausesAndResumesAndThePauseMenusButtonsWork()
    {
        Level();
        // Cancel toggles the pause: the first press sets Paused, timeScale 0 and the pause menu,
        // and the second press undoes all three.
        Game.Play("Cancel");
        Assert.That((GameManager.gm.gameState, Time.timeScale, GameManager.gm.pauseMenu.activeSelf), Is.EqualTo((GameManager.GameState.Paused, 0f, true)));
        Game.Play("");
        Game.Play("Cancel");
        Assert.That((GameManager.gm.gameState, Time.timeScale, GameManager.gm.pauseMenu.activeSelf), Is.EqualTo((GameManager.GameState.Playing, 1f, false)));

        Game.Play("");
        Game.Play("Cancel");
        // In the pause menu, JoyA resumes play; after pausing again, JoyB goes back to the main
        // menu in scene 0.
        Game.Play("JoyA");
        Assert.That(GameManager.gm.gameState, Is.EqualTo(GameManager.GameState.Playing));
        Game.Play("Cancel");
        Game.Play("JoyB");
        Assert.That(StandInHost.Scene, Is.EqualTo(0));
    }

    [Test]
    public void OnceLostCancelDoesNothingAndRestartReloadsTheLevel()
    {
        Level();
        // TEST_death ends the game at once.
        Game.Play("TEST_death");
        Assert.That(GameManager.gm.gameOverMenu.activeSelf, Is.True);
        Assert.That(Time.timeScale, Is.EqualTo(0));
        // Once the game is lost, Cancel is ignored and the state stays GameOver.
        Game.Play("Cancel");
        Assert.That(GameManager.gm.gameState, Is.EqualTo(GameManager.GameState.GameOver));

        // JoyA on the game-over menu reloads scene 1 with 3 lives and time running again.
        Game.Play("JoyA");
        Assert.That((StandInHost.Scene, Game.Ship.lives, Time.timeScale), Is.EqualTo((1, 3, 1f)));
    }

    [Test]
    public void CamerasFollowTheShip()
    {
        Level();
        Transform ship = Game.Ship.transform, map = Game.MapCamera.transform;
        Game.Play("100");
        // The map camera stays about 49 units from the ship.
        Assert.That(Vector3.Distance(map.position, ship.position), Is.InRange(48.9, 49.5));

        // After moving and turning, the main camera sits 10 units up and 15 back on world axes,
        // not the ship's own axes. It is pitched 30 degrees and yawed with the ship.
        Game.Play("60 P1Vertical P1Horizontal");
        Transform main = Game.MainCamera.transform;
        Assert.That(Vector3.Distance(main.position, ship.position + new Vector3(0, 10, -15)), Is.LessThan(0.01));
        Assert.That(Vector3.Distance(main.rotation.eulerAngles, new Vector3(30, ship.rotation.eulerAngles.y, 0)), Is.LessThan(0.01));
    }

    [Test]
    public void SeaOffsetsStepEveryUpdateDeltaWrappingNegativeSteps()
    {
        Level();
        Material sea = Game.Sea.GetComponent<Renderer>().material;
        Game.Play("");
        // The offset is still 0 after the first Play and moves only on the second.
        Assert.That(sea.GetTextureOffset("_MainTex").x, Is.EqualTo(0));
        Game.Play("");
        // The main offset moves by +0.01 in x and -0.02 in y, and negative steps wrap into the 0
        // to 1 range: -0.02 shows as 0.98. The bump map's x step of -0.01 likewise shows as 0.99.
        Assert.That(sea.GetTextureOffset("_MainTex").x, Is.EqualTo(0.01).Within(1e-5));
        Assert.That(sea.GetTextureOffset("_MainTex").y, Is.EqualTo(0.98).Within(1e-5));
        Assert.That(sea.GetTextureOffset("_BumpMap").x, Is.EqualTo(0.99).Within(1e-5));
    }

    [Test]
    public void ExplosionKeysSetOffBlastsThatPushTheWallAndSwapWalls()
    {
        Level();
        ExplosionControl set = Game.Explosions;
        // Q sets off explosion1 alone.
        Game.Play("Q");
        Assert.That((set.explosion1.activeSelf, set.explosion2.activeSelf), Is.EqualTo((true, false)));
        Game.Play("5");
        GameObject[] pieces = GameObject.FindGameObjectsWithTag("CanDestroy");
        // Five Plays later, every CanDestroy piece has a Rigidbody, and the pieces' x positions
        // together must exceed the asserted bound.
        Assert.That(pieces.All(p => p.GetComponent<Rigidbody>()), Is.True);
        Assert.That(pieces.Sum(p => p.transform.position.x), Is.GreaterThan(5 * 204 + 0.5));

        // With W and E pressed, wall1 is off, wall2 is on and explosion2 has been set off.
        Game.Play("W E");
        Assert.That((set.wall1.activeSelf, set.wall2.activeSelf, set.explosion2.activeSelf), Is.EqualTo((false, true, true)));
    }
}
