using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

public class ArenaTests : SceneTest
{
    // The first tile (x, y) of the arena that fits.
    static (int x, int y) find(System.Func<Tile, bool> fits_)
    {
        // gridIndex runs along rows of 8, so index 19 gives (3, 2); First throws if no tile fits.
        Tile tile = GameManager.gm.cubeArena.grid.Select(g => g.GetComponent<Tile>()).First(fits_);
        return (tile.gridIndex % 8, tile.gridIndex / 8);
    }

    static int spawned(string name_)
    {
        return NetworkServer.spawned.Count(g => g.name == name_);
    }

    /// <summary>
    /// Tile (x, y) must stand at world (x, 0, y) with gridIndex x + 8y, and a solid tile must count
    /// as both solid and taken.
    /// </summary>
    [Fact]
    public void ArenaBuildsTilesSpawnsPowerupsRipplesAndLabels()
    {
        GameManager gm = start();
        CubeArena arena = scene.arena;
        Assert.Equal(64, arena.grid.Length);
        for (int x = 0; x < 8; x++)
        {
            for (int y = 0; y < 8; y++)
            {
                Tile tile = gm.getTile(x, y);
                Assert.Equal((x + y * 8, new Vector3(x, 0, y)), (tile.gridIndex, tile.transform.position));
                Assert.Contains(tile.gameObject.name, new[] { "Tile", "Rock", "Grass" });
                Assert.Equal(tile.solid, arena.isTileSolid(x, y));
                Assert.Equal(tile.solid, arena.isTileTaken(x, y));
            }
        }
        Assert.Contains(arena.grid, g => g.name == "Grass");
        (int fx, int fy) = find(t => !t.solid);
        // A free tile must turn taken once a PlayerGridMovement stands on its coordinates; Destroy
        // removes the mover only at the end of the frame.
        PlayerGridMovement mover = new GameObject("Mover").AddComponent<PlayerGridMovement>();
        mover.x = fx;
        mover.y = fy;
        Assert.True(arena.isTileTaken(fx, fy));
        Object.Destroy(mover.gameObject);

        // With frames of 0.1 s, none at 1.9 s and one at 2.1 s puts the first spawn between the
        // two; the second must not come by 7.9 s and must have come by 9.2 s.
        frames(19, 0.1f);
        Assert.Empty(Object.FindObjectsOfType(typeof(Powerup)));
        frames(2, 0.1f);
        Powerup powerup = Assert.Single(Object.FindObjectsOfType(typeof(Powerup))) as Powerup;
        Assert.False(arena.isTileSolid(powerup.x, powerup.y));
        Assert.Equal(new Vector3(powerup.x, 0, powerup.y), powerup.transform.position);
        Assert.InRange(arena.powerupTimer, 5.5f, 7);
        frames(58, 0.1f);
        Assert.Single(Object.FindObjectsOfType(typeof(Powerup)));
        frames(13, 0.1f);
        Assert.Equal(2, Object.FindObjectsOfType(typeof(Powerup)).Length);

        // The punch at tile (0, 0) must lift it above 0.5 within 0.25 s and reach the far corner
        // (7, 7) only later, by 1.25 s; by 3.25 s no WaveGravity may remain and every tile must be
        // back at height 0.
        arena.punch(2, 0, 0);
        frames(5, 0.05f);
        Assert.True(gm.getTile(0, 0).transform.position.y > 0.5f);
        Assert.Equal(0, gm.getTile(7, 7).transform.position.y);
        frames(20, 0.05f);
        Assert.True(gm.getTile(7, 7).transform.position.y > 0);
        frames(40, 0.05f);
        Assert.Empty(Object.FindObjectsOfType(typeof(WaveGravity)));
        Assert.All(arena.grid, g => Assert.Equal(0, g.transform.position.y, 4));

        arena.spawnPlayerUI("Ada", 7);
        frames(2);
        PlayerUI label = Assert.Single(Object.FindObjectsOfType(typeof(PlayerUI))) as PlayerUI;
        Assert.Equal((7u, "Ada"), (label.playerNetId, label.GetComponent<Text>().text));
        Assert.Contains(label.gameObject, NetworkServer.spawned);
    }

    [Fact]
    public void ParticlesSpawnOnTheServerAndFade()
    {
        GameManager gm = start();
        (int px, int py) = find(t => !t.hasTag("Stealth"));
        gm.spawnParticle(0, px, 0, py);
        frames(1);
        Fade fade = Assert.Single(Object.FindObjectsOfType(typeof(Fade))) as Fade;
        Assert.Equal(new Vector3(90, 0, 0), fade.transform.eulerAngles);
        Assert.Contains(fade.gameObject, NetworkServer.spawned);
        // 61 frames of 1/60 s, just over one second, must see the particle fade away.
        frames(61);
        Assert.Empty(Object.FindObjectsOfType(typeof(Fade)));

        (int sx, int sy) = find(t => t.hasTag("Stealth"));
        // On a Stealth tile only some of 100 type-0 spawns may appear as Footsteps, between 6 and
        // 40, while all 10 type-1 Sparks must appear; the counts are read at once, with no frame
        // in between.
        for (int i = 0; i < 100; i++) gm.spawnParticle(0, sx, 0, sy);
        Assert.InRange(spawned("Footstep"), 6, 40);
        for (int i = 0; i < 10; i++) gm.spawnParticle(1, sx, 0, sy);
        Assert.Equal(10, spawned("Spark"));
    }

    [Fact]
    public void CommandRejectsBadParticlesAndClientsSpawnNothing()
    {
        start();
        CubeArena arena = scene.arena;
        int before = NetworkServer.spawned.Count;
        // Each call breaks one rule: a type of -1 or 2, a NaN or infinite value, or a coordinate
        // of -1 or 8, so none may spawn.
        arena.CmdSpawnParticle(-1, 1, 0, 1);
        arena.CmdSpawnParticle(2, 1, 0, 1);
        arena.CmdSpawnParticle(1, float.NaN, 0, 1);
        arena.CmdSpawnParticle(1, 1, float.PositiveInfinity, 1);
        arena.CmdSpawnParticle(1, -1, 0, 1);
        arena.CmdSpawnParticle(1, 1, 0, 8);
        Assert.Equal(before, NetworkServer.spawned.Count);
        // -0.5 and 7.5 are accepted where -1 and 8 were not, so the limits lie between those
        // values.
        arena.CmdSpawnParticle(1, -0.5f, 0, 7.5f);
        Assert.Equal(1, spawned("Spark"));

        NetworkServer.active = false;
        GameManager.gm.spawnParticle(1, 1, 0, 1);
        arena.coreSpawnParticle(1, 1, 0, 1);
        Assert.Equal(1, spawned("Spark"));
    }
}
