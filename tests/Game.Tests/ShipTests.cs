/*
 * Checks the ship in play: movement and camera, the two shot kinds, the sources of damage, aiming
 * gunners, losing and redeploying the ship, and a full boss fight that ends in a saved record.
 * Damage is read from the on-screen label through Play.Damage, and each case starts a fresh scene.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShipTests
{
    [Fact]
    public void TheArrowKeysMoveTheShipAndTriShotBreaksTheFirstEnemyInItsWay()
    {
        Play.Start();
        Play.StartGame("0");
        // Holding right for 1 s moves the ship 7 units from (2, 16) to (9, 16) with the camera
        // following at z -10, and the held tri-shot breaks the back cannon.
        Play.Run(1, "right", "space");
        Assert.InRange((Play.Ship.transform.position - new Vector3(9, 16, 0)).magnitude, 0, 0.01F);
        Assert.InRange((Camera.main.transform.position - new Vector3(9, 16, -10)).magnitude, 0, 0.01F);
        Assert.Empty(Play.Named("BackCannon(Clone)"));
        Assert.Single(Play.Named("Explosion(Clone)"));
        // Holding up for 0.5 s lifts it 3 units, to y 19.
        Play.Run(0.5F, "up");
        Assert.InRange((GameObject.FindWithTag("Player").transform.position - new Vector3(9, 19, 0)).magnitude, 0, 0.01F);
    }

    [Fact]
    public void GhostShotPassesThroughABlockWhereTriShotStops()
    {
        Play.Start();
        Play.StartGame("1");
        Play.Run(1.5F, "space");
        Assert.Single(Play.Named("BackCannon(Clone)"));
        // On stage 1 the tri-shot leaves the cannon standing; the ghost shot breaks it while the
        // block at x 10 stays.
        Play.Run(1.5F, "control");
        Assert.Empty(Play.Named("BackCannon(Clone)"));
        Assert.Single(Play.Named("BarrierBlock(Clone)"), b => b.transform.position.x == 10);
    }

    [Fact]
    public void EnemyBulletsContactsAndCloseCallsCostDamage()
    {
        Play.Start();
        Play.StartGame("1");
        Assert.Equal(0, Play.Damage());
        Play.Ship.transform.position = new Vector3(24, 26, 0);
        Play.Run(4);
        Assert.True(0 < Play.Damage());

        Play.Start();
        Play.StartGame("1");
        // Standing at (101, 16.5) costs 1 at once and 3 after 0.5 s more.
        Play.Ship.transform.position = new Vector3(101, 16.5F, 0);
        Play.Run(0.1F);
        Assert.Equal(1, Play.Damage());
        Play.Run(0.5F);
        Assert.Equal(3, Play.Damage());

        Play.Start();
        Play.StartGame("1");
        Play.Ship.transform.position = new Vector3(30.5F, 21, 0);
        Play.Run(0.1F);
        // The spawned hot plate's gunner is disabled, so the 5 to 15 damage comes from contact
        // alone.
        Play.Spawn(8, new Vector3(30, 20, 0)).GetComponent<HotPlateGunner>().enabled = false;
        Play.Run(0.2F);
        Assert.InRange(Play.Damage(), 5, 15);
    }

    [Theory]
    [InlineData(26, -3)]
    [InlineData(26, 3)]
    [InlineData(20, -3)]
    public void AnAimingGunnerFiresItsBurstTowardTheShipAboveOrBelow(int theSlot, float theHeight)
    {
        Play.Start();
        Play.StartGame("0");
        Play.Run(3);
        Assert.Equal(0, Play.Damage());
        // Each gunner is spawned 3 units above or below the ship, which has taken no damage in the
        // 3 s before.
        Play.Spawn(theSlot, new Vector3(9, 16 + theHeight, 0));
        Play.Run(3);
        Assert.True(0 < Play.Damage());
    }

    [Fact]
    public void AShipThatTakesItsMaxLifeHitsExplodesAndANewOneIsDeployedTwoSecondsLater()
    {
        Play.Start();
        Play.StartGame("0");
        for (var aHit = 0; aHit < 19; ++aHit) Play.Ship.GetComponent<CollisionActionA>().HitBullet();
        Play.Run(0.1F);
        Assert.NotNull(Play.Ship);
        // Nineteen bullet hits leave the ship; one extra hit makes 20 and destroys it, and the
        // next ship appears between 1.9 and 2.1 s later.
        Play.Ship.GetComponent<CollisionActionA>().HitExtra();
        Play.Run(0.1F);
        Assert.Null(Play.Ship);
        Assert.Equal(20, Play.Damage());
        Assert.Single(Play.Named("Explosion(Clone)"));
        Play.Run(1.8F);
        Assert.Null(Play.Ship);
        Play.Run(0.2F);
        Assert.NotNull(Play.Ship);
    }

    [Fact]
    public void BreakingTheBossClearsTheGameAndRanksTheDamageInTheRecords()
    {
        Play.Start();
        Play.StartGame("0");
        var aShieldBroken = false;
        var aBossFired = false;
        // Steers for up to 90 s of frames at the first of shield, shell and kernel still found,
        // firing, moving right while it is more than 8 units ahead, and up or down outside a 0.2
        // band.
        for (var aTime = 0.0F; aTime < 90 && !Play.Shows("Game cleard."); aTime += EngineHost.Step)
        {
            var aTarget = new[] { "BossShield(Clone)", "BossShell(Clone)", "BossKernelPrefab(Clone)" }.Select(GameObject.Find).FirstOrDefault(o => o);
            var aShip = Play.Ship;
            // Run(0) still steps one frame, so time goes on while the ship is redeployed.
            if (!aShip || !aTarget) { Play.Run(0); continue; }
            var aDelta = aTarget.transform.position - aShip.transform.position;
            var aKeys = new[] { "space", 8 < aDelta.x ? "right" : "", 0.2F < aDelta.y ? "up" : aDelta.y < -0.2F ? "down" : "" };
            Play.Run(0, aKeys.Where(k => k != "").ToArray());
            aShieldBroken |= aTarget.name != "BossShield(Clone)";
            aBossFired |= aShieldBroken && 0 < GameObject.Find("BulletEmitter").GetComponent<ParticleEmitter>().particleCount;
        }
        Assert.True(aShieldBroken && aBossFired);
        Assert.True(Play.Shows("Game cleard."));
        Assert.Empty(Play.Named("BossKernelPrefab(Clone)"));
        Play.Run(1);
        Assert.Empty(Play.Named("BossCovering(Clone)"));
        Assert.Empty(Play.Named("BossSidekick(Clone)"));
        Play.Run(2);
        Assert.Null(Play.Ship);
        var aRecord = File.ReadAllText("PlayerPrefs.txt");
        // The record keeps the damage as its first number, which the menu shows with a minus sign.
        Assert.Matches("UserPrefs_Record0 0_Prelude [0-9]+ 99999999", aRecord);
        var aDamage = "-" + aRecord.Split("UserPrefs_Record0 0_Prelude ")[1].Split(' ')[0];
        Play.Run(0, "0");
        Play.Run(0.1F);
        Assert.True(Play.Shows(aDamage) && Play.Shows("Records"));

        // A null prefs argument leaves the file as saved, so the record must survive a restart.
        Play.Start(thePrefs: null);
        Play.Run(1.2F);
        Play.Run(0, "0");
        Play.Run(0.1F);
        Assert.True(Play.Shows(aDamage));
    }
}
