/*
 * Each test builds one enemy, hazard or stage device from objects made in the test, steps Host
 * with fixed step lengths, and hands in contacts through Host.Touch with the default phase, Stay
 * or Exit, as collisions or as triggers. It then asserts the resulting velocities, angles,
 * parents, tags, spawned objects and destruction. Destruction is checked with == null, which the
 * engine's Object operator makes true for a destroyed object, mostly after one more step.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests : Play
{
    [Fact]
    public void Cat1_patrols_eases_round_faces_its_way_turns_on_contact_and_dies_to_a_box()
    {
        GameObject cat = Obj("Cat1", tag: "Enemy");
        var rb = cat.AddComponent<Rigidbody>();
        var c = cat.AddComponent<Cat1>();
        c.dist = 1f;
        c.step = 0.5f;
        c.damage = Prefab("Damage");
        // With dist 1 and step 0.5, after 2 s the cat must move at 0.5 along x with yaw 315, the
        // [0, 360) reading of -45.
        Host.Step(0.5f, 4);
        Assert.Equal(0.5f, rb.velocity.x);
        Assert.Equal(315f, cat.transform.eulerAngles.y, 0.01);
        // Two seconds later it must move at -1 with yaw 90.
        Host.Step(0.5f, 4);
        Assert.Equal(-1f, rb.velocity.x);
        Assert.Equal(90f, cat.transform.eulerAngles.y, 0.01);
        // A contact with a non-box object must change the velocity to -0.5 by the next step.
        Host.Touch(cat, Obj("Wall"));
        Host.Step(0.5f);
        Assert.Equal(-0.5f, rb.velocity.x);
        // A box destroys the cat and leaves one Damage, which must be gone again after three more
        // 0.5 s steps.
        Host.Touch(cat, Box());
        Host.Step(0.5f);
        Assert.True(cat == null);
        Assert.Equal(1, Count("Damage"));
        Host.Step(0.5f, 3);
        Assert.Equal(0, Count("Damage"));
    }

    [Fact]
    public void Cat2_dashes_at_a_player_ahead_sets_its_animation_and_dies_to_a_box()
    {
        GameObject player = Obj("Player", 10f, 0f, "Player"), cat = Obj("Cat2", tag: "Enemy");
        var rb = cat.AddComponent<Rigidbody>();
        var c = cat.AddComponent<Cat2>();
        c.dist2 = 2f;
        c.damage = Prefab("Damage");
        c.anime_obj = Obj("Model", parent: cat);
        var animator = c.anime_obj.AddComponent<Animator>();
        // The player starts 10 ahead, outside dist2 2: the cat moves at 1 and the animator's move
        // integer is 1.
        Host.Step(0.1f, 2);
        Assert.Equal(1f, rb.velocity.x);
        Assert.Equal(1, animator.GetInteger("move"));
        // At 1.5 ahead, inside dist2, it dashes at 5 and move becomes 3.
        player.transform.position = cat.transform.position + new Vector3(1.5f, 0f, 0f);
        Host.Step(0.1f, 2);
        Assert.Equal(5f, rb.velocity.x);
        Assert.Equal(3, animator.GetInteger("move"));
        Host.Touch(cat, Box());
        Host.Step(0.1f);
        Assert.True(cat == null);
        Assert.Equal(1, Count("Damage"));
    }

    [Fact]
    public void Cat3_carries_the_first_box_and_dies_to_a_second()
    {
        GameObject cat = Obj("Cat3", tag: "Enemy"), carried = Box();
        cat.AddComponent<Rigidbody>();
        var c = cat.AddComponent<Cat3>();
        c.anime_obj = Obj("Model", parent: cat);
        c.anime_obj.AddComponent<Animator>();
        c.damage = Prefab("Damage");
        carried.AddComponent<Rigidbody>().velocity = new Vector3(4f, 4f, 0f);
        // The first box arrives moving at (4, 4, 0); being carried shows as the box untagged, held
        // at y 5 and at rest.
        Host.Touch(cat, carried);
        Host.Step(F);
        Assert.Equal("Untagged", carried.tag);
        Assert.Equal(5f, carried.transform.position.y);
        Assert.Equal(Vector3.zero, carried.GetComponent<Rigidbody>().velocity);
        // A second box destroys the cat and gives the carried box its Box tag back.
        Host.Touch(cat, Box());
        Host.Step(F);
        Assert.True(cat == null);
        Assert.Equal("Box", carried.tag);
        Assert.Equal(1, Count("Damage"));
    }

    [Fact]
    public void Cannon_aims_fires_along_its_barrel_and_breaks_and_its_bullets_pass_enemies()
    {
        // The player stands at x 10, and the cannon must yaw to 90, whose forward is (1, 0, 0).
        Stages.Player(10f);
        GameObject cannon = Obj("Cannon", tag: "Enemy");
        var c = cannon.AddComponent<Enemy_Cannon>();
        c.muzzle = Obj("Muzzle", 0f, 1f, parent: cannon).transform;
        c.bullet = Prefab("Bullet", body: true);
        c.bullet.AddComponent<cannon_bullet>();
        c.damage = Prefab("Damage");
        c.dead_damage = Prefab("Dead");
        Host.Step(0.6f, 2);
        Assert.Equal(90f, cannon.transform.eulerAngles.y, 0.01);
        Assert.Equal(1, Count("Bullet"));
        // One more 0.6 s step moves the bullet at 600 along x from the muzzle height of 1 to x
        // 360, which is 600 × 0.6.
        Host.Step(0.6f);
        GameObject bullet = GameObject.FindGameObjectWithTag("Bullet");
        Near(new Vector3(600f, 0f, 0f), bullet.GetComponent<Rigidbody>().velocity);
        Near(new Vector3(360f, 1f, 0f), bullet.transform.position);
        // A Stay contact with the cannon, an Enemy, leaves the bullet; one with a wall destroys
        // it.
        Host.Touch(bullet, cannon, Phase.Stay);
        Host.Step(0f);
        Assert.False(bullet == null);
        Host.Touch(bullet, Obj("Wall"), Phase.Stay);
        Host.Step(0f);
        Assert.True(bullet == null);
        // One box takes health to 4 with a Damage; from health 1 the next box destroys the cannon
        // and leaves one Dead.
        Host.Touch(cannon, Box());
        Assert.Equal(4, c.health);
        Assert.Equal(1, Count("Damage"));
        c.health = 1;
        Host.Touch(cannon, Box());
        Host.Step(0f);
        Assert.True(cannon == null);
        Assert.Equal(1, Count("Dead"));
    }

    [Fact]
    public void Chaser_follows_within_distance_flips_to_fleeing_when_asleep_and_breaks()
    {
        GameObject player = Stages.Player(3f), chaser = Obj("Chaser", tag: "Enemy");
        chaser.AddComponent<Rigidbody>();
        var agent = chaser.AddComponent<NavMeshAgent>();
        var c = chaser.AddComponent<Enemy_chase>();
        c.distance = 5f;
        c.health = 3;
        c.damage = Prefab("Damage");
        c.dead_damage = Prefab("Dead");
        // The player at x 3 is inside distance 5: the agent gets speed 2 and the player's position
        // as destination.
        Host.Step(F);
        Assert.Equal(2f, agent.speed);
        Near(player.transform.position, agent.destination);
        // Sixty-one steps later the chaser is at positive x and its destination lies on its lower
        // x side.
        Host.Step(F, 61);
        Assert.True(chaser.transform.position.x > 0f);
        Assert.True(agent.destination.x < chaser.transform.position.x);
        // With the player at x 20, outside distance 5, the speed drops to 0, and 61 steps later
        // the destination is the player again.
        player.transform.position = new Vector3(20f, 0f, 0f);
        Host.Step(F);
        Assert.Equal(0f, agent.speed);
        Host.Step(F, 61);
        Near(player.transform.position, agent.destination);
        // One box takes health from 3 to 2; at Level 3, after a step, the next box destroys the
        // chaser and leaves a Dead.
        Host.Touch(chaser, Box());
        Assert.Equal(2, c.health);
        Assert.Equal(1, Count("Damage"));
        player.GetComponent<player_control>().Level = 3;
        Host.Step(F);
        Host.Touch(chaser, Box());
        Host.Step(F);
        Assert.True(chaser == null);
        Assert.Equal(1, Count("Dead"));
    }

    [Fact]
    public void Turret_yaws_to_the_player_fires_unparented_bullets_and_falls_with_all()
    {
        // A fixed seed makes any random timing of the shots repeat.
        Random.InitState(1);
        Obj("Player", 10f, 5f, "Player");
        GameObject all = Obj("Turret base"), turret = Obj("Turret", parent: all);
        var s = turret.AddComponent<Shot1>();
        s.muzzle = Obj("Muzzle", 0f, 1f, parent: turret);
        s.bullet = Prefab("Bullet", body: true);
        s.bullet.AddComponent<shoot_bullet>();
        s.all = all;
        s.damage = Prefab("Damage");
        s.interval = 1f;
        s.delay = 2f;
        // After ten 0.1 s steps the local yaw is 90, forward (1, 0, 0) on the player's side, and
        // exactly one bullet exists, with no parent, moving at 100 along x.
        Host.Step(0.1f, 10);
        Near(new Vector3(0f, 90f, 0f), turret.transform.localEulerAngles);
        Assert.Equal(1, Count("Bullet"));
        GameObject bullet = GameObject.FindGameObjectWithTag("Bullet");
        Assert.Null(bullet.transform.parent);
        Near(new Vector3(100f, 0f, 0f), bullet.GetComponent<Rigidbody>().velocity);
        // 2.1 s more and that bullet must be destroyed while another exists; a wall contact then
        // destroys the new one.
        Host.Step(0.1f, 21);
        Assert.True(bullet == null);
        GameObject next = GameObject.FindGameObjectWithTag("Bullet");
        Host.Touch(next, Obj("Wall"));
        Host.Step(0f);
        Assert.True(next == null);
        // A box on the turret destroys both the turret and the all object above it, with one
        // Damage.
        Host.Touch(turret, Box());
        Host.Step(0f);
        Assert.True(all == null && turret == null);
        Assert.Equal(1, Count("Damage"));
    }

    [Fact]
    public void Sennon_box_breaks_only_to_a_box()
    {
        GameObject sennon = Obj("Sennon", tag: "Enemy");
        sennon.AddComponent<sennon_box>().damage = Prefab("Damage");
        // A wall contact leaves it in place; only a box destroys it, with one Damage.
        Host.Touch(sennon, Obj("Wall"));
        Host.Step(F);
        Assert.False(sennon == null);
        Host.Touch(sennon, Box());
        Host.Step(F);
        Assert.True(sennon == null);
        Assert.Equal(1, Count("Damage"));
    }

    [Fact]
    public void Ghost_drifts_to_the_player_holding_its_box_and_dies_once_the_box_is_taken()
    {
        GameObject g = Obj("Ghost", tag: "Enemy");
        var rb = g.AddComponent<Rigidbody>();
        var c = g.AddComponent<ghost>();
        c.player = Obj("Player", 5f, -2f, "Player");
        c.box = Obj("Box", 0f, 1f, "Box", g);
        c.box.AddComponent<Rigidbody>().velocity = new Vector3(1f, 1f, 0f);
        c.damage = Prefab("Damage");
        c.speed = 2f;
        // The box starts as a child 1 above the ghost, moving at (1, 1, 0); after one step it sits
        // 3 above and at rest, and the ghost moves at (2, -2, 0).
        Host.Step(F);
        Near(new Vector3(2f, -2f, 0f), rb.velocity);
        Near(new Vector3(0f, 3f, 0f), c.box.transform.localPosition);
        Assert.Equal(Vector3.zero, c.box.GetComponent<Rigidbody>().velocity);
        // Unparenting keeps the box's world pose, as the parent setter does; the ghost must be
        // destroyed on the next step and leave one Damage.
        c.box.transform.parent = null;
        Host.Step(F);
        Assert.True(g == null);
        Assert.Equal(1, Count("Damage"));
    }

    [Fact]
    public void Moving_ghost_is_released_for_good_once_the_player_passes_and_pushed_in_contact()
    {
        GameObject player = Obj("Player", -5f, 0f, "Player"), g = Obj("Ghost");
        var rb = g.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        g.AddComponent<Ghost_moving>();
        // A kinematic ghost stays kinematic and still while the player stays at x -5.
        Host.Touch(g, player, Phase.Stay);
        Host.Step(F);
        Assert.True(rb.isKinematic);
        Assert.Equal(Vector3.zero, rb.velocity);
        // It stays still with the player at x 5 as well.
        player.transform.position = new Vector3(5f, 0f, 0f);
        Host.Touch(g, player, Phase.Stay);
        Host.Step(F);
        Assert.Equal(Vector3.zero, rb.velocity);
        // The player back at x -5 releases it, and a Stay contact then pushes it along +z.
        player.transform.position = new Vector3(-5f, 0f, 0f);
        Host.Step(F);
        Assert.False(rb.isKinematic);
        Host.Touch(g, player, Phase.Stay);
        Host.Step(F);
        Near(new Vector3(0f, 0f, 100f * F), rb.velocity);
    }

    [Fact]
    public void Picture_spawns_one_ghost_at_the_first_player_entry()
    {
        GameObject player = Obj("Player", tag: "Player"), frame = Obj("Frame");
        var p = frame.AddComponent<Picture_to_Ghost>();
        p.picture = Obj("Picture");
        p.ghost = Prefab("Ghost");
        p.output = Obj("Door", 3f, 3f).transform;
        // A Box entering the trigger spawns nothing and keeps the picture shown.
        Host.Touch(frame, Box(), trigger: true);
        Assert.Equal(0, Count("Ghost"));
        Assert.True(p.picture.active);
        // Two player entries hide the picture and spawn just one Ghost, parented to output.
        Host.Touch(frame, player, trigger: true);
        Host.Touch(frame, player, trigger: true);
        Assert.False(p.picture.active);
        Assert.Equal(1, Count("Ghost"));
        Assert.Same(p.output, GameObject.FindGameObjectWithTag("Ghost").transform.parent);
    }

    [Fact]
    public void Summoned_ghost_homes_on_the_player_and_dies_only_to_a_box()
    {
        GameObject player = Obj("Player", 6f, 0f, "Player"), g = Obj("Ghost");
        var rb = g.AddComponent<Rigidbody>();
        g.AddComponent<summon_ghost>().damage = Prefab("Damage");
        // With the player 6 ahead the ghost moves at (6, 0, 0); a player contact leaves it and a
        // box destroys it with one Damage.
        Host.Step(F);
        Near(new Vector3(6f, 0f, 0f), rb.velocity);
        Host.Touch(g, player);
        Host.Step(F);
        Assert.False(g == null);
        Host.Touch(g, Box());
        Host.Step(F);
        Assert.True(g == null);
        Assert.Equal(1, Count("Damage"));
    }

    [Fact]
    public void Tower_block_breaks_when_a_box_leaves_it()
    {
        GameObject block = Obj("Block"), box = Box();
        block.AddComponent<tower_block>().damage = Prefab("Damage");
        // An Exit from a wall and an entering box leave the block; the box's Exit destroys it,
        // checked after a 10 s step, with one Damage.
        Host.Touch(block, Obj("Wall"), Phase.Exit);
        Host.Touch(block, box);
        Host.Step(F);
        Assert.False(block == null);
        Host.Touch(block, box, Phase.Exit);
        Host.Step(10f);
        Assert.True(block == null);
        Assert.Equal(1, Count("Damage"));
    }

    [Fact]
    public void Sword_stays_on_z_0_and_is_pushed_along_its_own_down()
    {
        GameObject sword = Obj("Sword");
        sword.transform.position = new Vector3(0f, 0f, 5f);
        // Pitch 90 turns the body's down (0, -1, 0) to (0, 0, -1), so the push along its own down
        // with power 2 gives velocity (0, 0, -2); after 2 s the sword must still sit at the
        // origin, on z 0.
        sword.transform.eulerAngles = new Vector3(90f, 0f, 0f);
        var rb = sword.AddComponent<Rigidbody>();
        sword.AddComponent<sord>().power = 2f;
        Host.Step(1f, 2);
        Near(new Vector3(0f, 0f, -2f), rb.velocity);
        Near(Vector3.zero, sword.transform.position);
    }

    [Fact]
    public void Spawner_drops_a_box_under_its_muzzle_every_interval_and_a_field_moves_it()
    {
        GameObject spawner = Obj("Spawner");
        var s = spawner.AddComponent<shoot_spowner>();
        s.muzzle = Obj("Muzzle", 1f, 2f, parent: spawner);
        s.box = Prefab("Shot");
        s.box.AddComponent<shoot_field>().speed = 2f;
        // Four 0.5 s steps, 2 s in all, drop nothing; the fifth drops one Shot, parented to the
        // muzzle at (1, 2, 0).
        Host.Step(0.5f, 4);
        Assert.Equal(0, Count("Shot"));
        Host.Step(0.5f);
        GameObject shot = GameObject.FindGameObjectWithTag("Shot");
        Assert.Same(s.muzzle.transform, shot.transform.parent);
        Near(new Vector3(1f, 2f, 0f), shot.transform.position);
        // Half a second at speed 2 moves it 1 along x, to (2, 2, 0).
        Host.Step(0.5f);
        Near(new Vector3(2f, 2f, 0f), shot.transform.position);
    }

    [Fact]
    public void Arm_switch_latches_on_and_sets_the_spring_length()
    {
        GameObject button = Obj("Switch"), arm = Obj("Arm");
        button.AddComponent<Arm_Switch>();
        var joint = arm.AddComponent<SpringJoint>();
        arm.AddComponent<Arm_Controller>().swit = button;
        // Before the switch is touched the spring's maxDistance is 30; a contact with the switch
        // sets it to 1 within two steps.
        Host.Step(F);
        Assert.Equal(30f, joint.maxDistance);
        Host.Touch(button, Obj("Cat"));
        Host.Step(F, 2);
        Assert.Equal(1f, joint.maxDistance);
    }

    [Fact]
    public void Death_floor_destroys_what_stays_and_the_boss_door_takes_only_the_player()
    {
        GameObject player = Stages.Player(0f), camera = Obj("Camera"), floor = Obj("Floor"), crate = Obj("Crate");
        camera.AddComponent<Rigidbody>();
        var moving = camera.AddComponent<camera_moving>();
        moving.player = player;
        moving.target = player;
        floor.AddComponent<death_floor>();
        // A crate and the player staying in the floor trigger are both destroyed after one step;
        // one step later loads must be 1.
        Host.Touch(floor, crate, Phase.Stay, trigger: true);
        Host.Touch(floor, player, Phase.Stay, trigger: true);
        Host.Step(F);
        Assert.True(crate == null && player == null);
        Host.Step(F);
        Assert.Equal(1, loads);
        GameObject door = Obj("Door");
        door.AddComponent<door_boss>();
        // The door leaves the scene at Stage for a crate and changes it to Boss1 only for a
        // Player-tagged object.
        Host.Touch(door, Obj("Crate"), Phase.Stay, trigger: true);
        Host.Step(F);
        Assert.Equal("Stage", Scene);
        Host.Touch(door, Obj("Player", tag: "Player"), Phase.Stay, trigger: true);
        Host.Step(F);
        Assert.Equal("Boss1", Scene);
    }
}
