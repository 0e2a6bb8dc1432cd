/*
 * Drives the title buttons, player_control, camera_moving, box_controller2, ghost_box and
 * box_controler frame by frame through Host, which fakes input, contacts and time. Stages builds
 * the player, box and title objects, and most tests read results from transforms, rigidbody
 * velocities, emission colours, played clip names and tag counts. Several tests chain phases, so a
 * later assertion depends on keys and buttons that earlier steps left held.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : Play
{
    [Fact]
    public void Title_buttons_load_stages_1_to_4()
    {
        var buttons = new Action<Title_Controller>[]
        {
            t => t.OnClick_Stage1_Button(), t => t.OnClick_Stage2_Button(),
            t => t.OnClick_Stage3_Button(), t => t.OnClick_Stage4_Button(),
        };
        // Stages.Title runs before each click, so every button starts from the title scene; for i
        // = 0 the expected scene is "1_Stage".
        for (int i = 0; i < 4; i++)
        {
            Stages.Title();
            buttons[i](Stages.title);
            Host.Step(F);
            Assert.Equal($"{i + 1}_Stage", Scene);
        }
    }

    [Fact]
    public void Player_walks_turns_steps_only_after_ground_and_jumps_half_a_second()
    {
        GameObject p = Stages.Player(0f);
        var control = p.GetComponent<player_control>();
        var rb = p.GetComponent<Rigidbody>();
        Host.Step(F);
        Assert.Equal("HP: 10", control.scoreText.text);
        Host.Press(KeyCode.D);
        // One second of D moves the player about 3 units right and turns the body to 280 degrees;
        // A later turns it to 80.
        Host.Step(F, 60);
        Assert.InRange(p.transform.position.x, 2.95f, 3.1f);
        Assert.Equal(280f, control.body.transform.eulerAngles.y, 0.1);
        Assert.DoesNotContain("walk", Played(p));
        // The walk clip appears only after a Ground trigger stay, so walking in the air stays
        // silent.
        Host.Touch(p, Obj("Ground"), Phase.Stay, trigger: true);
        Host.Step(F);
        Assert.Contains("walk", Played(p));
        Host.Release(KeyCode.D);
        Host.Press(KeyCode.A);
        float x = p.transform.position.x;
        Host.Step(F, 60);
        Assert.InRange(x - p.transform.position.x, 2.95f, 3.1f);
        Assert.Equal(80f, control.body.transform.eulerAngles.y, 0.1);
        Host.Release(KeyCode.A);
        Host.Press(KeyCode.Space);
        Host.Step(F);
        Assert.Equal(1f, rb.velocity.y);
        // Space is still held here; after 31 frames the velocity is cleared, and the next frame
        // leaving it at 0 shows that the jump no longer pushes upward.
        Host.Step(F, 30);
        rb.velocity = Vector3.zero;
        Host.Step(F);
        Assert.Equal(0f, rb.velocity.y);
    }

    [Fact]
    public void Player_picks_up_the_near_box_charges_it_to_level_3_and_throws_it()
    {
        GameObject p = Stages.Player(0f), box = Stages.Box(4f, 1.5f), cat = Obj("Cat", 8f, 1.5f, "Enemy");
        var control = p.GetComponent<player_control>();
        var body = box.GetComponent<Rigidbody>();
        Material glow = box.GetComponent<MeshRenderer>().material;
        Host.Step(F);
        // The box at x = 4 is out of reach, so the click only turns on its emission; moved to x =
        // 1 it gets parented to the player with its collider off.
        Click(1);
        Assert.Null(box.transform.parent);
        Assert.True(glow.IsKeywordEnabled("_EMISSION"));
        box.transform.position = new Vector3(1f, 1.5f, 0f);
        Click(1);
        Assert.Same(p.transform, box.transform.parent);
        Assert.False(box.GetComponent<BoxCollider>().enabled);

        // Holding the left button halves Time.timeScale and starts level 1; with D held the player
        // still stays near x = 0 while charging.
        Host.PressButton(0);
        Host.Press(KeyCode.D);
        Host.Step(F);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(1, control.Level);
        Assert.Equal(control.color1, glow.GetColor("_EmissionColor"));
        Assert.True(box.transform.GetChild(0).gameObject.active);
        Host.Step(F, 130);
        Assert.Equal(2, control.Level);
        Assert.Equal(control.color2, glow.GetColor("_EmissionColor"));
        Assert.True(box.transform.GetChild(1).gameObject.active);
        Assert.Contains("charge", Played(p));
        Assert.True(body.velocity.x > 0f);
        // At level 2 the obj_level2 marker sits on the enemy "Cat".
        Near(cat.transform.position, control.obj_level2.transform.position);
        Assert.InRange(p.transform.position.x, 0f, 0.1f);
        Host.Step(F, 200);
        Assert.Equal(3, control.Level);
        Assert.Equal(control.color3, glow.GetColor("_EmissionColor"));
        Assert.True(box.transform.GetChild(2).gameObject.active);
        // At level 3, W shows obj_level3 tilted to 45 degrees.
        Host.Press(KeyCode.W);
        Host.Step(F);
        Assert.True(control.obj_level3.active);
        Assert.Equal(45f, control.obj_level3.transform.localEulerAngles.z, 0.01);

        // Releasing with D and W still held throws diagonally at (50, 50), frees the box, restores
        // its collider and time scale, and hides all three level children.
        Host.ReleaseButton(0);
        Host.Step(F);
        Near(new Vector3(50f, 50f, 0f), body.velocity);
        Assert.Null(box.transform.parent);
        Assert.True(box.GetComponent<BoxCollider>().enabled);
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain(Enumerable.Range(0, 3), i => box.transform.GetChild(i).gameObject.active);
        Assert.Equal("shoot3", Played(p).Last());
        // Level is back to 0 after the throw, so a quick click with D and W held gives (10, 10).
        box.transform.position = p.transform.position + new Vector3(0f, 1.5f, 0f);
        Click(1);
        Click(0);
        Near(new Vector3(10f, 10f, 0f), body.velocity);
    }

    [Fact]
    public void Throw_velocity_follows_the_held_direction_keys()
    {
        GameObject p = Stages.Player(0f), box = Stages.Box(1f, 1.5f);
        // A null key throws in the last facing direction, so after the A throw the next one keeps
        // -10.
        var throws = new (KeyCode? key, float x, float y)[]
        {
            (null, 10f, 0f), (KeyCode.A, -10f, 0f), (null, -10f, 0f), (KeyCode.W, 0f, 10f), (KeyCode.S, 0f, -10f), (KeyCode.D, 10f, 0f),
        };
        foreach (var (key, x, y) in throws)
        {
            box.transform.position = p.transform.position + new Vector3(0f, 1.5f, 0f);
            Click(1);
            if (key is KeyCode held) Host.Press(held);
            Click(0);
            if (key is KeyCode released) Host.Release(released);
            Near(new Vector3(x, y, 0f), box.GetComponent<Rigidbody>().velocity);
            Assert.Equal("shoot1", Played(p).Last());
        }
    }

    [Fact]
    public void Enemies_hurt_the_player_and_a_hit_at_0_HP_kills_it_and_reloads_the_stage()
    {
        GameObject p = Stages.Player(0f);
        var control = p.GetComponent<player_control>();
        control.damage = Prefab("Damage");
        control.dead = Prefab("Dead");
        Host.Step(F);
        // A Wall contact costs nothing; Enemy and Enemy_Attack contacts each cost 1 HP, push y
        // velocity to 1, spawn a Damage clone and play "damage".
        Host.Touch(p, Obj("Wall"));
        Assert.Equal(10, control.health);
        Host.Touch(p, Obj("Cat", tag: "Enemy"));
        Host.Touch(p, Obj("Bullet", tag: "Enemy_Attack"));
        Assert.Equal(8, control.health);
        Assert.Equal(1f, p.GetComponent<Rigidbody>().velocity.y);
        Assert.Equal(2, Count("Damage"));
        Assert.Equal(new[] { "damage", "damage" }, Played(p));
        // Charging first halves time, so the last assertions show that death restores it.
        Stages.Box(1f, 1.5f);
        Click(1);
        Host.PressButton(0);
        Host.Step(F);
        Assert.Equal(0.5f, Time.timeScale);
        // The reload callback now spawns a fresh player, so the new stage has one.
        Host.Register("Stage", () => { loads++; Stages.Player(0f); });
        // A hit at 0 HP spawns Dead at once, but the player is gone and the stage reloaded only
        // after the next step.
        control.health = 0;
        Host.Touch(p, Obj("Cat", tag: "Enemy"));
        Assert.Equal(1, Count("Dead"));
        Host.Step(F);
        Assert.True(p == null);
        Assert.Equal(1, loads);
        Host.Step(F);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Camera_closes_the_gap_to_its_goal_and_reloads_when_the_player_is_gone()
    {
        GameObject p = Stages.Player(1f), camera = Obj("Camera");
        var rb = camera.AddComponent<Rigidbody>();
        var moving = camera.AddComponent<camera_moving>();
        moving.player = p;
        moving.target = Obj("Target", 3f, 1f);
        Host.Step(F);
        // The expected velocity follows from the gap between the target and the camera, with the
        // player from Stages.Player(1f).
        Near(new Vector3(7f, 3f, 0f), rb.velocity);
        GameObject.Destroy(p);
        // Destroy takes effect at frame end, so the camera sees no player only on the second step.
        Host.Step(F);
        Assert.Equal(0, loads);
        Host.Step(F);
        Assert.Equal(1, loads);
    }

    [Fact]
    public void Box_impact_plays_and_resets_level_and_glow_and_ghost_box_plays()
    {
        GameObject p = Stages.Player(0f), box = Stages.Box(5f, 0f), fallen = Obj("Ghost box");
        var control = p.GetComponent<player_control>();
        control.Level = 3;
        Material glow = box.GetComponent<MeshRenderer>().material;
        glow.SetColor("_EmissionColor", control.color3);
        fallen.AddComponent<AudioSource>();
        fallen.AddComponent<ghost_box>().sound = Stages.Clip("fall");
        Host.Step(F);
        // Hitting the ghost box drops the player's level from 3 to 0, resets the glow to color0
        // and plays "box" and "fall".
        Host.Touch(box, fallen);
        Assert.Equal(0, control.Level);
        Assert.Equal(box.GetComponent<box_controller2>().color0, glow.GetColor("_EmissionColor"));
        Assert.Equal(new[] { "box" }, Played(box));
        Assert.Equal(new[] { "fall" }, Played(fallen));
    }

    [Fact]
    public void Homing_box_destroys_an_enemy_and_runs_at_the_next_nearest_for_its_time()
    {
        GameObject box = Obj("Box"), first = Obj("Cat", 1f, 0f, "Enemy");
        Obj("Cannon", 5f, 0f, "Enemy");
        Obj("Far cat", -20f, 0f, "Enemy");
        var rb = box.AddComponent<Rigidbody>();
        var homing = box.AddComponent<box_controler>();
        homing.time = 1f;
        homing.power = 10f;
        // After the first enemy is destroyed, the cannon at x = 5 is nearer than the far cat at
        // -20, so velocity is power along +x; after time = 1 second (60 frames) it stops.
        Host.Touch(box, first);
        Host.Step(F, 2);
        Assert.True(first == null);
        Near(new Vector3(10f, 0f, 0f), rb.velocity);
        Host.Step(F, 60);
        Assert.Equal(Vector3.zero, rb.velocity);
    }
}
