/*
 * Drives the player's Combat and the GameManager's camera effects through a started scene, using
 * scripted input and collisions reported through Host. It then checks positions, velocities and
 * timers against numbers traced from the default 1/60 s frame. ground builds a contact with arena
 * tile 0 at a chosen surface normal and layer. framesOnGround reports such a contact before every
 * frame so the player stays grounded while it runs.
 */
using UnityEngine;
using Xunit;

public class CombatTests : SceneTest
{
    static Collision2D ground(float normalX_, float normalY_, int layer_ = 0)
    {
        GameObject tile = GameManager.gm.cubeArena.grid[0];
        // Sets the layer on the shared tile itself, so a later call without a layer sets it back
        // to 0.
        tile.layer = layer_;
        return new Collision2D { gameObject = tile, contacts = new[] { new ContactPoint2D { normal = new Vector2(normalX_, normalY_) } } };
    }

    static void framesOnGround(Combat combat_, int count_)
    {
        for (int i = 0; i < count_; i++)
        {
            Host.reportCollision(combat_.gameObject, "OnCollisionStay2D", ground(0, 1));
            frames(1);
        }
    }

    [Fact]
    public void CameraFollowsShakesQueuesTargetsAndZooms()
    {
        GameManager gm = start();
        CameraFX fx = gm.camFX;
        frames(120);
        Vector3 p = scene.player.transform.position;
        // After two seconds the camera must sit 1 above the player at z -10.
        Assert.True(Vector3.Distance(new Vector3(p.x, p.y + 1, p.z - 10), gm.transform.position) < 0.01f);
        fx.player = null;
        frames(240);
        Assert.True(Vector3.Distance(new Vector3(0, 0, -10), gm.transform.position) < 0.01f);

        Vector3 before = gm.transform.position;
        // A shake of 80 must read 50 - 100/60 ≈ 48.33 after one frame, which matches a cap of 50
        // and a loss of 100 per second. 30 more frames would take off another 50, so it stops at
        // 0.
        GameManager.addShake(80);
        frames(1);
        Assert.Equal(50 - 100 / 60f, GameManager.shake, 3);
        Assert.True(Vector3.Distance(before, gm.transform.position) > 0.5f);
        frames(30);
        Assert.Equal(0, GameManager.shake);

        // Frames until the camera is over (x_, y_), or false after two seconds.
        bool reaches(float x_, float y_)
        {
            for (int i = 0; i < 120; i++)
            {
                frames(1);
                // The conversion from Vector3 to Vector2 drops the camera's z of -10, so only x
                // and y are compared.
                if (Vector2.Distance(new Vector2(x_, y_), gm.transform.position) < 0.2f) return true;
            }
            return false;
        }
        fx.player = scene.player.gameObject;
        GameObject a = new GameObject("A"), b = new GameObject("B");
        a.transform.position = new Vector3(20, 6, 0);
        b.transform.position = new Vector3(-12, 3, 0);
        // Queued targets are visited in order, a then b, then the camera returns to the player and
        // nextPos is empty; moveCameraBack must then revisit a before the player.
        fx.moveCameraTo(a);
        fx.moveCameraNextTo(b);
        Assert.True(reaches(20, 6));
        Assert.True(reaches(-12, 3));
        Assert.True(reaches(p.x, p.y + 1));
        Assert.Empty(fx.nextPos);
        fx.moveCameraBack();
        Assert.True(reaches(20, 6));
        Assert.True(reaches(p.x, p.y + 1));

        fx.zoomCameraTo(8);
        frames(15);
        Assert.Equal(6.5f, gm.GetComponent<Camera>().orthographicSize, 1);
        frames(30);
        Assert.Equal(8, gm.GetComponent<Camera>().orthographicSize);
    }

    [Fact]
    public void PlayerRunsAndShootsWithRecoil()
    {
        GameManager gm = start();
        Combat combat = scene.player;
        Assert.Same(combat.gameObject, gm.camFX.player);
        float x = combat.transform.position.x;
        Input.setAxis("Horizontal", 1);
        framesOnGround(combat, 20);
        // 20 frames of 1/60 s at full Horizontal input give 20/60 ≈ 0.333 units, one unit per
        // second.
        Assert.Equal(x + 20 / 60f, combat.transform.position.x, 3);

        Input.setAxis("Horizontal", 0);
        Input.setAxis("Fire1", 1);
        combat.setTeam(1);
        combat.teamColor = new Color(1, 0, 0, 1);
        combat.rb.velocity = new Vector2(3, 0);
        // With fireTimer at 0, the first shot must come after frame 29 and by frame 31 of holding
        // Fire1, about half a second.
        combat.fireTimer = 0;
        framesOnGround(combat, 29);
        Assert.Empty(Object.FindObjectsOfType(typeof(Proj)));
        framesOnGround(combat, 2);
        Proj proj = Assert.Single(Object.FindObjectsOfType(typeof(Proj))) as Proj;
        Assert.Equal((1, 9), (proj.team, proj.gameObject.layer));
        Assert.Equal(combat.getColor(), proj.teamColor);
        Vector2 v = proj.GetComponent<Rigidbody2D>().velocity;
        float aim = proj.transform.eulerAngles.z * Mathf.Deg2Rad;
        // The shot must carry the shooter's velocity (3, 0) plus 20 along its z angle, so an aim
        // of 0 gives (23, 0).
        Assert.Equal(3 + 20 * Mathf.Cos(aim), v.x, 3);
        Assert.Equal(20 * Mathf.Sin(aim), v.y, 3);
        Assert.True(combat.shooterFX.recoil > 0);
        Input.setAxis("Fire1", 0);
        frames(60);
        Assert.Equal(0, combat.shooterFX.recoil);
    }

    [Fact]
    public void GroundJumpGlideAndDamageRules()
    {
        start();
        Combat combat = scene.player;
        // A normal of (0.8, 0.4) is too steep and layer 3 is not ground, so neither contact may
        // set onGround.
        Host.reportCollision(combat.gameObject, "OnCollisionStay2D", ground(0.8f, 0.4f));
        frames(1);
        Assert.False(combat.onGround);
        Host.reportCollision(combat.gameObject, "OnCollisionStay2D", ground(0, 1, 3));
        frames(1);
        Assert.False(combat.onGround);

        Input.setAxis("Jump", 1);
        Assert.True(combat.getControl(Combat.CONTROL_JUMP));
        Assert.False(combat.getControl(Combat.CONTROL_SHOOT));
        // A normal of (0, 0.6) still counts as ground. The jump sets vy to 10, the next frame
        // expects 10.5 from the glide, and jumpGlideTimer must run out within 120 frames.
        Host.reportCollision(combat.gameObject, "OnCollisionStay2D", ground(0, 0.6f));
        frames(1);
        Assert.Equal(10, combat.rb.velocity.y, 3);
        frames(1);
        Assert.Equal(10.5f, combat.rb.velocity.y, 3);
        frames(120);
        Assert.Equal(0, combat.jumpGlideTimer);

        // hurt subtracts from 10 hp and stops at 0, so 7 - 20 gives 0, not -13.
        combat.hurt(3);
        Assert.Equal(7, combat.hp);
        combat.hurt(20);
        Assert.Equal(0, combat.hp);
        // Fire1 is never set in this test, so the shoot control must come from the non-human
        // setting.
        combat.setHuman(false);
        Assert.True(combat.getControl(Combat.CONTROL_SHOOT));
    }

    [Fact]
    public void ProjectilesExplodeOnTheDefaultLayerOnly()
    {
        start();
        GameObject shot = scene.player.shoot(0, 10);
        Vector3 at = shot.transform.position;
        // A hit on layer 5 must not set off the shot; a hit on layer 0 destroys it and places Boom
        // where it was fired from.
        Host.reportCollision(shot, "OnCollisionEnter2D", ground(0, 1, 5));
        frames(1);
        Assert.True(shot != null);
        Assert.Null(GameObject.Find("Boom"));
        Host.reportCollision(shot, "OnCollisionEnter2D", ground(0, 1));
        frames(1);
        Assert.True(shot == null);
        Assert.Equal(at, GameObject.Find("Boom").transform.position);
    }
}
