/*
 * Checks the play phase: the field border, starting and aborting a game, how hits reach an enemy's
 * collision action, enemy fire, launched flyers and the ship's deploy sound. Each test rebuilds
 * the scene, usually opens a stage with Play.StartGame, then steps frames and looks objects up by
 * their clone names.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void TheBorderIsBuiltOfBlocksAndOuterPiecesUnderItsObject()
    {
        Play.Start();
        Play.Run(0.1F);
        var aBorder = GameObject.Find("FieldBorder").transform;
        var aChildren = Enumerable.Range(0, aBorder.childCount).Select(aBorder.GetChild).ToArray();
        // Top and bottom rows of 128 and side columns of 32 give 2 × 32 + 2 × 128 = 320 blocks.
        Assert.Equal(2 * 32 + 2 * 128, aChildren.Count(c => c.name == "Block(Clone)"));
        Assert.Equal(4 + 8 + 32, aChildren.Count(c => c.name == "Outside(Clone)"));
        Assert.Contains(aChildren, c => c.position.x == -1 && c.position.y == 31);
        Assert.Contains(aChildren, c => c.position.x == 127 && c.position.y == 32);
    }

    [Fact]
    public void GameStartBuildsTheStageAndDeploysTheShipAtItsStart()
    {
        Play.Start();
        Play.Run(1.2F);
        Play.Run(0, "space");
        // At 1.15 s after space the ship is still absent while the key guide shows; by 1.65 s it
        // stands at (2, 16) with the mask hidden.
        Play.Run(1.15F);
        Assert.Null(Play.Ship);
        Assert.True(Play.Shows("矢印キーで移動"));
        Play.Run(0.5F);
        Assert.Equal(new Vector3(2, 16, 0), Play.Ship.transform.position);
        Assert.False(GameObject.Find("MaskPlane").GetComponent<Renderer>().enabled);
        var aHub = GameObject.Find("FieldObjectsHub").transform;
        Assert.Equal(39, aHub.childCount);
        Assert.Equal("BackCannon(Clone)", Enumerable.Range(0, aHub.childCount).Select(aHub.GetChild).First(t => t.position.x == 11).name);
        Assert.True(Play.Shows("IronField"));
        Play.Ship.GetComponent<CollisionActionA>().HitBullet();
        Play.Run(0.1F);
        Assert.Equal(1, Play.Damage());
        // Damage reads 0 both when the label shows 0 and when no label is drawn.
        Play.Run(0, "0");
        Assert.Equal(0, Play.Damage());
        Play.Run(10);
        Assert.False(Play.Shows("矢印キーで移動"));
    }

    [Fact]
    public void EscapeDuringPlayAbortsAndReturnsToTheMenu()
    {
        Play.Start();
        Play.StartGame("1");
        Play.Run(0, "escape");
        Play.Run(0.1F);
        Assert.True(Play.Shows("Game aborted."));
        // 2.2 s after the abort the ship and stage objects are gone and the mask covers the field
        // again.
        Play.Run(2.2F);
        Assert.Null(Play.Ship);
        Assert.Null(GameObject.Find("FieldObjectsHub"));
        Assert.True(GameObject.Find("MaskPlane").GetComponent<Renderer>().enabled);
        Assert.True(Play.Shows("1 IronField"));
    }

    [Fact]
    public void AHitIsRelayedToTheActionThatExplodesAfterItsMaxLifeHits()
    {
        Play.Start();
        Play.StartGame("0");
        var aEnemy = Play.Spawn(16, new Vector3(10, 20, 0));
        Play.Run(0.1F);
        // Four bullet hits and a contact with the ship leave the enemy standing; the fifth hit
        // destroys it with one explosion, gone a second later.
        for (var aHit = 0; aHit < 4; ++aHit) aEnemy.GetComponent<CollisionActionA>().HitBullet();
        aEnemy.GetComponent<CollisionActionA>().OnCollisionEnter(new Collision { collider = Play.Ship.GetComponent<Collider>() });
        Play.Run(0.1F);
        // A destroyed GameObject converts to false, so this checks that it still exists.
        Assert.True(aEnemy);
        Assert.Empty(Play.Named("Explosion(Clone)"));
        aEnemy.GetComponent<CollisionActionA>().HitBullet();
        Play.Run(0.1F);
        Assert.False(aEnemy);
        Assert.Single(Play.Named("Explosion(Clone)"));
        Assert.NotEqual(0, GameObject.Find("ExplosionEmitter").GetComponent<ParticleEmitter>().particleCount);
        Play.Run(1);
        Assert.Empty(Play.Named("Explosion(Clone)"));
        Assert.DoesNotContain("Slave is not found.", Play.itsPrinted);
    }

    [Fact]
    public void EnemiesFireOnceTheShipStandsNearOne()
    {
        Play.Start();
        Play.StartGame("1");
        var aBullets = GameObject.Find("BulletEmitter").GetComponent<ParticleEmitter>();
        Play.Ship.transform.position = new Vector3(2, 28, 0);
        Play.Run(1);
        // Particles are cleared before each measured second, so the far and near counts each cover
        // one second.
        aBullets.ClearParticles();
        Play.Run(1);
        var aFarCount = aBullets.particleCount;
        Play.Ship.transform.position = new Vector3(24, 26, 0);
        aBullets.ClearParticles();
        Play.Run(1);
        Assert.True(aFarCount + 10 < aBullets.particleCount);
    }

    [Fact]
    public void LaunchersAndSprinklersSendOutTheirPooledFlyers()
    {
        Play.Start();
        Play.StartGame("1");
        Play.Run(6);
        var aMayflies = Play.Named("Mayfly3(Clone)");
        var aPlanktons = Play.Named("Plankton(Clone)");
        Assert.NotEmpty(aMayflies);
        Assert.True(8 < aPlanktons.Length);
        Assert.Contains(aMayflies, m => m.transform.position.x < 79 && m.transform.position.z == 0);
        // At least one plankton rests far behind the play plane, below z -99.
        Assert.Contains(aPlanktons, p => p.transform.position.z < -99);
        Assert.Equal(GameObject.Find("FieldObjectsHub").transform, aPlanktons[0].transform.parent);
    }

    [Fact]
    public void TheShipsDeploySoundIsCleanedAwayAfterItsClip()
    {
        Play.Start();
        Play.StartGame("0");
        Play.Run(0.1F);
        // The deploy sound plays as its own object and is destroyed within another 0.5 s.
        Assert.True(Assert.Single(Play.Named("DeploySound(Clone)")).GetComponent<AudioSource>().isPlaying);
        Play.Run(0.5F);
        Assert.Empty(Play.Named("DeploySound(Clone)"));
    }
}
