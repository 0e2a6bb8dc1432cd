/*
 * Each test builds one boss from objects made in the test, wires its prefabs, sounds and parts by
 * hand, then advances Host in fixed steps and asserts what the boss is expected to do: its mode,
 * turn and velocity, what it spawns, which sounds it has played, and how its health falls to boxes
 * handed in through Host.Touch. Most tests set the player's Level to 3 or lower the health so that
 * one more box finishes the boss, then expect a Dead object or the TITLE scene a step later.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : Play
{
    [Fact]
    public void Boss1_body_turns_launches_once_at_facing_3_and_breaks()
    {
        // The player stands 10 to the right; only its Level is touched later, before the last box.
        var control = Stages.Player(10f).GetComponent<player_control>();
        GameObject body = Obj("Boss body", tag: "Enemy");
        body.AddComponent<AudioSource>();
        var b = body.AddComponent<Boss1_body>();
        b.sound_move = Stages.Clip("move");
        b.sound_attack = Stages.Clip("attack");
        b.sound_box = Stages.Clip("box");
        b.attack = Prefab("Attack", body: true);
        b.box = Prefab("Shot", body: true);
        b.attack_pos = Obj("Mouth", -2f, 1f, parent: body);
        b.damage = Prefab("Damage");
        b.dead = Prefab("Dead");
        // Steps of 0.1 s, at most 1000 of them, until an Attack or a Shot exists; the bound ends
        // the wait for a boss that never launches, and the test then fails on the null launched
        // object.
        for (int i = 0; i < 1000 && Count("Attack") + Count("Shot") == 0; i++) Host.Step(0.1f);
        GameObject launched = GameObject.FindGameObjectWithTag("Attack") ?? GameObject.FindGameObjectWithTag("Shot");
        // Either kind of launch is accepted, but the last sound must match it: attack for an
        // Attack, box for a Shot.
        Assert.Equal(launched.tag == "Attack" ? "attack" : "box", Played(body).Last());
        Assert.Contains("move", Played(body));
        // Yaw 270, within 5 degrees, turns +z to (-1, 0, 0), which agrees with the negative x
        // velocity the launched object must have two steps later.
        Assert.Equal(270f, body.transform.eulerAngles.y, 5.0);
        Host.Step(0.1f, 2);
        Assert.True(launched.GetComponent<Rigidbody>().velocity.x < 0f);
        // Still one after two more steps, so the body has launched only once.
        Assert.Equal(1, Count("Attack") + Count("Shot"));
        Host.Touch(body, Box());
        Assert.Equal(2, b.health);
        Assert.Equal(1, Count("Damage"));
        // At Level 3 one more box must destroy a body left at health 2; it is checked after a step
        // of zero seconds, through the overloaded == that treats a destroyed object as null.
        control.Level = 3;
        Host.Touch(body, Box());
        Host.Step(0f);
        Assert.True(body == null);
        Assert.Equal(1, Count("Dead"));
    }

    [Fact]
    public void Boss1_face_laughs_spins_shoots_and_loses_to_boxes()
    {
        var control = Stages.Player(-10f).GetComponent<player_control>();
        GameObject face = Obj("Boss face", tag: "Enemy");
        face.AddComponent<AudioSource>();
        var f = face.AddComponent<Boss1_face>();
        f.scoreText = Text();
        f.eye = Obj("Eye", parent: face);
        f.eye.SetActive(false);
        f.attack = Prefab("Attack", body: true);
        f.attack_pos = Obj("Mouth", parent: face).transform;
        f.sound_laugh = Stages.Clip("laugh");
        f.sound_attack = Stages.Clip("attack");
        f.damage = Prefab("Damage");
        f.dead = Prefab("Dead");
        Host.Step(0.5f);
        Assert.Equal("BOSS: 30", f.scoreText.text);
        // Yaw in [270, 360) reads as a turn from +z toward negative x, the player's side; 360
        // itself reads back as 0, so the upper bound stops just short of it.
        Assert.InRange(face.transform.eulerAngles.y, 270f, 359.99f);
        // Half-second steps, at most 10000, until the face leaves mode 0; seven more must then
        // bring mode 2 with only the laugh played.
        for (int i = 0; i < 10000 && f.mode == 0; i++) Host.Step(0.5f);
        Host.Step(0.5f, 7);
        Assert.Equal(2, f.mode);
        Assert.Equal(new[] { "laugh" }, Played(face));
        Host.Step(F);
        Assert.True(f.eye.active);
        Assert.Equal(0, Count("Attack"));
        // frames starts at 1 for the step above, so it counts every step since the eye opened;
        // mode 2 must last 180 to 183 of them and play three attacks.
        int frames = 1;
        for (; frames < 1000 && f.mode == 2; frames++) Host.Step(F);
        Assert.InRange(frames, 180, 183);
        Assert.Equal(0, f.mode);
        Assert.False(f.eye.active);
        Assert.Equal(new[] { "laugh", "attack", "attack", "attack" }, Played(face));
        Host.Step(F);
        // One step after mode 0 returns, exactly three Attack beams exist, all moving along
        // negative x.
        GameObject[] beams = GameObject.FindGameObjectsWithTag("Attack");
        Assert.Equal(3, beams.Length);
        Assert.All(beams, beam => Near(new Vector3(-10f * F, 0f, 0f), beam.GetComponent<Rigidbody>().velocity));
        // Health is set to 4 so one box leaves 3; at Level 3 the next box kills, and that hit adds
        // a Dead but no second Damage.
        f.health = 4;
        Host.Touch(face, Box());
        Assert.Equal(3, f.health);
        Assert.Equal(1, Count("Damage"));
        control.Level = 3;
        Host.Touch(face, Box());
        Assert.Equal(1, Count("Dead"));
        Assert.Equal(1, Count("Damage"));
        // The return to the title shows one step after the death.
        Host.Step(F);
        Assert.Equal("TITLE", Scene);
    }

    [Fact]
    public void Boss_box_walks_to_the_player_jumps_when_near_and_falls_to_boxes()
    {
        GameObject player = Stages.Player(20f), boss = Obj("Boss box", tag: "Enemy"), box = Obj("Box", -20f, 0f, "Box");
        var rb = boss.AddComponent<Rigidbody>();
        boss.AddComponent<AudioSource>();
        var b = boss.AddComponent<Boss_Box>();
        b.face = Obj("Face", 0f, 1f, parent: boss);
        b.sound_jump = Stages.Clip("jump");
        b.sound_attack = Stages.Clip("attack");
        b.damage = Prefab("Damage");
        b.dead = Prefab("Dead");
        b.jump_dist = 5f;
        b.speed = 2f;
        // After one step the boss walks toward the player at x 20: velocity (2, 0, 0) is speed 2
        // along +x, and yaw 90 turns +z to (1, 0, 0).
        Host.Step(F);
        Near(new Vector3(2f, 0f, 0f), rb.velocity);
        Near(new Vector3(0f, 90f, 0f), boss.transform.eulerAngles);
        // Three units from the player, inside jump_dist 5, the next step plays the jump sound; the
        // step after gives 10 upward and no second jump sound.
        player.transform.position = boss.transform.position + new Vector3(3f, 0f, 0f);
        Host.Step(F);
        Assert.Equal(new[] { "jump" }, Played(boss));
        Host.Step(F);
        Assert.Equal(10f, rb.velocity.y);
        Assert.Equal(new[] { "jump" }, Played(boss));
        // Moved to x 50 with the player 2 to its right and its velocity cleared, the boss must
        // head toward negative x within two steps.
        boss.transform.position = new Vector3(50f, 0f, 0f);
        player.transform.position = new Vector3(52f, 0f, 0f);
        rb.velocity = Vector3.zero;
        Host.Step(F, 2);
        Assert.True(rb.velocity.x < 0f);
        // A box contact takes health to 9 with one Damage, and the attack sound is expected once
        // that contact exits.
        Host.Touch(boss, box);
        Assert.Equal(9, b.health);
        Assert.Equal(1, Count("Damage"));
        Host.Touch(boss, box, Phase.Exit);
        Assert.Equal("attack", Played(boss).Last());
        // Level 3 and health 3: one box gives a Dead, and the scene turns to TITLE a step later.
        player.GetComponent<player_control>().Level = 3;
        b.health = 3;
        Host.Touch(boss, box);
        Assert.Equal(1, Count("Dead"));
        Host.Step(F);
        Assert.Equal("TITLE", Scene);
    }

    [Fact]
    public void Cat_boss_picks_walk_attack_wait_and_jump_by_interval_and_falls_to_boxes()
    {
        // The boss starts at z 5; after the first 1.2 s it must be on z 0.
        GameObject player = Obj("Player", 10f, 0f, "Player"), boss = Obj("Cat boss", tag: "Enemy");
        boss.transform.position = new Vector3(0f, 0f, 5f);
        var rb = boss.AddComponent<Rigidbody>();
        var c = boss.AddComponent<Boss_Cat_See>();
        c.scoreText = Text();
        c.face = Obj("Face", parent: boss);
        c.attack_obj = Obj("Claw", parent: boss);
        c.damage = Prefab("Damage");
        c.time_interval = 1f;
        c.dist = 3f;
        // Two 0.6 s steps pass the 1 s time_interval: mode 1 moves at 10 along x, pitched 30
        // degrees, with the health text BOSS: 3.
        Host.Step(0.6f, 2);
        Assert.Equal("BOSS: 3", c.scoreText.text);
        Assert.Equal(1, c.Mode);
        Assert.Equal(10f, rb.velocity.x, 0.01);
        Assert.Equal(30f, boss.transform.eulerAngles.x, 0.01);
        Assert.Equal(0f, boss.transform.position.z);
        // With the player 1 away, inside dist 3, the next interval picks mode 2 and shows the
        // claw; the one after picks mode 0 and hides it.
        player.transform.position = boss.transform.position + new Vector3(1f, 0f, 0f);
        Host.Step(0.6f, 2);
        Assert.Equal(2, c.Mode);
        Assert.True(c.attack_obj.active);
        Host.Step(0.6f, 2);
        Assert.Equal(0, c.Mode);
        Assert.False(c.attack_obj.active);
        // A player 12 above gives mode 3 with velocity (0, 3, 0).
        player.transform.position = boss.transform.position + new Vector3(0f, 12f, 0f);
        Host.Step(0.6f, 2);
        Assert.Equal(3, c.Mode);
        Near(new Vector3(0f, 3f, 0f), rb.velocity);
        // Each box takes one health, 3 to 2 here; two more end the fight, and a step later the
        // scene is TITLE.
        Host.Touch(boss, Box());
        Assert.Equal(2, c.health);
        Assert.Equal(1, Count("Damage"));
        Host.Touch(boss, Box());
        Host.Touch(boss, Box());
        Host.Step(F);
        Assert.Equal("TITLE", Scene);
    }

    [Fact]
    public void True_cat_boss_attacks_with_both_claws_and_a_dash_and_a_false_one_only_walks()
    {
        // One player serves both bosses, which differ only in isTrueBoss.
        Obj("Player", 1f, 0f, "Player");
        Boss_Cat_See1 CatBoss(bool isTrue)
        {
            GameObject boss = Obj("Cat boss", tag: "Enemy");
            boss.AddComponent<Rigidbody>();
            var c = boss.AddComponent<Boss_Cat_See1>();
            c.isTrueBoss = isTrue;
            c.scoreText = Text();
            c.face = Obj("Face", parent: boss);
            c.attack_obj = Obj("Claw", parent: boss);
            c.attack_obj1 = Obj("Claw 1", parent: boss);
            c.damage = Prefab("Damage");
            c.time_interval = 1f;
            c.dist = 3f;
            return c;
        }
        Boss_Cat_See1 real = CatBoss(true), fake = CatBoss(false);
        // After 1.2 s the true boss attacks with both claws while the false one walks with neither
        // shown.
        Host.Step(0.6f, 2);
        Assert.Equal(2, real.Mode);
        Assert.True(real.attack_obj.active && real.attack_obj1.active);
        Assert.Equal(1, fake.Mode);
        Assert.False(fake.attack_obj.active || fake.attack_obj1.active);
        // One more 0.6 s step gives the true boss a dash along +x, kept on z 0.
        Host.Step(0.6f);
        Vector3 dash = real.GetComponent<Rigidbody>().velocity;
        Assert.True(dash.x > 0f && dash.z == 0f);
        Assert.Equal(0f, real.transform.position.z);
        // Three more steps and the false boss is still in mode 1.
        Host.Step(0.6f, 3);
        Assert.Equal(1, fake.Mode);
        // Boxes here arrive as trigger contacts; three of them end the true boss.
        Host.Touch(real.gameObject, Box(), trigger: true);
        Assert.Equal(2, real.health);
        Assert.Equal(1, Count("Damage"));
        Host.Touch(real.gameObject, Box(), trigger: true);
        Host.Touch(real.gameObject, Box(), trigger: true);
        Host.Step(F);
        Assert.Equal("TITLE", Scene);
    }

    [Fact]
    public void Ghost_boss_hovers_to_the_player_rolls_its_attacks_and_falls_to_boxes()
    {
        // A fixed seed makes the attack rolls below repeat from run to run.
        Random.InitState(1);
        Obj("Player", 5f, 30f, "Player");
        GameObject boss = Obj("Ghost boss", tag: "Enemy");
        var rb = boss.AddComponent<Rigidbody>();
        var g = boss.AddComponent<Ghost_BOSS>();
        g.scoreText = Text();
        g.spown = Obj("Left", -3f, 0f, parent: boss);
        g.spown1 = Obj("Right", 3f, 0f, parent: boss);
        g.mant = Obj("Mant", parent: boss);
        g.block = Prefab("Block");
        g.ghost = Prefab("Ghost");
        g.damage = Prefab("Damage");
        // Two 0.1 s steps: health text BOSS: 10, a height equal to the player's y of 30, and a
        // velocity up and to the right, toward the player.
        Host.Step(0.1f, 2);
        Assert.Equal("BOSS: 10", g.scoreText.text);
        Assert.Equal(30f, g.height);
        Assert.True(rb.velocity.x > 0f && rb.velocity.y > 0f);
        // Up to 90 steps of 0.6 s until modes 0, 1 and 2 have all been seen; each step must leave
        // the mant scale at 100 in mode 0 and 200 otherwise, and a step in mode 2 must add exactly
        // two Ghosts, one in mode 1 two Blocks, and others none.
        var seen = new HashSet<int>();
        for (int i = 0; i < 90 && seen.Count < 3; i++)
        {
            int ghosts = Count("Ghost"), blocks = Count("Block");
            Host.Step(0.6f);
            seen.Add(g.mode);
            Assert.Equal(g.mode == 0 ? 100f : 200f, g.mant.transform.localScale.x);
            Assert.Equal(ghosts + (g.mode == 2 ? 2 : 0), Count("Ghost"));
            Assert.Equal(blocks + (g.mode == 1 ? 2 : 0), Count("Block"));
        }
        Assert.Equal(3, seen.Count);
        // A huge time_interval stops new rolls; a single 61 s step must then leave no Block.
        g.time_interval = 1000f;
        Host.Step(61f);
        Assert.Equal(0, Count("Block"));
        // One trigger box takes health to 9, raises height by 5 to 35 and spawns one Damage.
        Host.Touch(boss, Box(), trigger: true);
        Assert.Equal(9, g.health);
        Assert.Equal(35f, g.height);
        Assert.Equal(1, Count("Damage"));
        // At health 1 one more box ends the fight, and the scene is TITLE a step later.
        g.health = 1;
        Host.Touch(boss, Box(), trigger: true);
        Host.Step(F);
        Assert.Equal("TITLE", Scene);
    }

    [Fact]
    public void Ghost_boss_arm_points_at_the_player_in_test_mode_and_rests_otherwise()
    {
        // The arm's forward must equal the player's position normalized, about 0.577 on each axis,
        // the direction from the origin to (5, 5, 5).
        GameObject player = Obj("Player", 5f, 5f), boss = Obj("Boss ghost");
        player.transform.position = new Vector3(5f, 5f, 5f);
        var b = boss.AddComponent<Boss_Ghost>();
        b.player = player;
        b.arm = Obj("Arm", parent: boss);
        b.hand = Obj("Hand", 1f, 0f, parent: b.arm);
        // The hand starts turned, so the reset to zero local angles in test mode is visible.
        b.hand.transform.localEulerAngles = new Vector3(10f, 20f, 30f);
        b.face = Obj("Face", 0f, 2f, parent: boss);
        b.test = true;
        Host.Step(F);
        Near(player.transform.position.normalized, b.arm.transform.forward);
        Near(Vector3.zero, b.hand.transform.localEulerAngles);
        Near(new Vector3(0f, 45f, 0f), b.face.transform.localEulerAngles);
        // Out of test mode the arm and hand must rest at world z angles 110 and 180, while the
        // face keeps its local yaw of 45.
        b.test = false;
        Host.Step(F);
        Assert.Equal(110f, b.arm.transform.eulerAngles.z, 0.01);
        Assert.Equal(180f, b.hand.transform.eulerAngles.z, 0.01);
        Near(new Vector3(0f, 45f, 0f), b.face.transform.localEulerAngles);
    }
}
