// The host's part: builds the title and the first stage in code, as their scenes would hold them
// (missing art is an empty object), then plays a few seconds of stage 1 through the stand-in.
using System;
using UnityEngine;
using UnityEngine.UI;

// Registers a builder for the title scene and one for stage 1, loads the title, and then plays
// stage 1 at 60 steps a second through a fixed run of key and button presses, printing a Report
// line after each part of the run. Stages builds each scene in code and keeps the title
// controller, player, box and cat in static fields, which Report reads between steps. The tests
// also reuse its Player, Box, Part and Clip builders.
Host.Register("TITLE", Stages.Title);
Host.Register("1_Stage", Stages.Stage1);
Host.Load("TITLE");
// Thirty steps of this length make the half second that each charge report names, and fifteen make
// the quarter second of each flight report.
const float frame = 1f / 60f;

void Report(string step)
{
    // Before stage 1 is built, or once the player is destroyed, control is null and the report
    // prints a dash for the hit text, level and position, as the first title report does.
    player_control control = Stages.player == null ? null : Stages.player.GetComponent<player_control>();
    string hp = control?.scoreText.text ?? "-", level = control?.Level.ToString() ?? "-",
        x = control?.transform.position.x.ToString("F2") ?? "-";
    // The cat column first tests with is null, which skips the overloaded operator, to tell a cat
    // never built (a dash) from one built and since destroyed, which only the overloaded ==
    // reports as null (gone).
    Console.WriteLine($"{step,-22} scene {UnityEngine.SceneManagement.SceneManager.GetActiveScene().name}, player x {x}, {hp}, "
        + $"Level {level}, time scale {Time.timeScale}, box {Stages.box?.transform.position}, cat {(Stages.cat is null ? "-" : Stages.cat == null ? "gone" : "there")}");
}

Report("title");
// The button's handler is called directly, and two steps pass before the next report.
Stages.title.OnClick_Stage1_Button();
Host.Step(frame, 2);
Report("stage 1 button");
Host.Press(KeyCode.D);
Host.Step(frame, 30);
Host.Release(KeyCode.D);
Host.Step(frame);
Report("walk right");
// The press and the release each get a step of their own.
Host.PressButton(1);
Host.Step(frame);
Host.ReleaseButton(1);
Host.Step(frame);
Report("pick the box up");
Host.PressButton(0);
for (int i = 1; i <= 5; i++)
{
    Host.Step(frame, 30);
    Report($"charge {i * 0.5f} s");
}
Host.ReleaseButton(0);
Host.Step(frame);
Report("throw");
for (int i = 1; i <= 8; i++)
{
    for (int f = 0; f < 15; f++)
    {
        // Host detects no collisions, so the run hands in the box's contact with the cat itself
        // whenever their centres are under one unit apart; the != null test stops this once the
        // cat is destroyed.
        if (Stages.cat != null && Vector3.Distance(Stages.box.transform.position, Stages.cat.transform.position) < 1f)
            Host.Touch(Stages.box, Stages.cat);
        Host.Step(frame);
    }
    Report($"flight {i * 0.25f} s");
}

public static class Stages
{
    public static Title_Controller title;
    public static GameObject player, box, cat;

    public static void Title() => title = new GameObject("Canvas").AddComponent<Title_Controller>();

    /// <summary>
    /// Places the player at the origin, the box 2.5 to its right and 1.5 up, the cat 10 along x,
    /// and a camera 15 back and 3 up whose camera_moving is given the player and its Looking part.
    /// </summary>
    public static void Stage1()
    {
        player = Player(0f);
        box = Box(2.5f, 1.5f);
        cat = new GameObject("Cat1") { tag = "Enemy" };
        cat.transform.position = new Vector3(10f, 0.5f, 0f);
        cat.AddComponent<Rigidbody>();
        cat.AddComponent<Cat1>().damage = Host.Prefab("Damage");
        var camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0f, 3f, -15f);
        camera.AddComponent<Rigidbody>();
        var moving = camera.AddComponent<camera_moving>();
        moving.player = player;
        moving.target = player.GetComponent<player_control>().looking;
    }

    public static GameObject Player(float x)
    {
        var p = new GameObject("Player") { tag = "Player" };
        p.transform.position = new Vector3(x, 0f, 0f);
        p.AddComponent<Rigidbody>();
        p.AddComponent<BoxCollider>();
        p.AddComponent<AudioSource>();
        var control = p.AddComponent<player_control>();
        control.speed = 3f;
        control.scoreText = new GameObject("HP").AddComponent<Text>();
        control.body = Part("Body", p, 0f, 1f);
        control.neck = Part("Neck", p, 0f, 1.5f);
        control.looking = Part("Looking", p, 2f, 2f);
        control.hands = Part("Hands", p, 0f, 1.3f);
        control.obj_level2 = new GameObject("Level 2 target");
        control.obj_level3 = new GameObject("Level 3 arrow");
        control.damage = Host.Prefab("Damage");
        control.dead = Host.Prefab("Dead");
        control.color0 = new Color(0f, 0f, 0f);
        control.color1 = new Color(1f, 1f, 0f);
        control.color2 = new Color(1f, 0.5f, 0f);
        control.color3 = new Color(1f, 0f, 0f);
        control.sound_walk = Clip("walk");
        control.sound_jump = Clip("jump");
        control.sound_catch = Clip("catch");
        control.sound_charge = Clip("charge");
        control.sound_shoot1 = Clip("shoot1");
        control.sound_shoot2 = Clip("shoot2");
        control.sound_shoot3 = Clip("shoot3");
        control.sound_damage = Clip("damage");
        return p;
    }

    public static GameObject Box(float x, float y)
    {
        var b = new GameObject("Box") { tag = "Box" };
        b.transform.position = new Vector3(x, y, 0f);
        b.AddComponent<Rigidbody>();
        b.AddComponent<BoxCollider>();
        b.AddComponent<MeshRenderer>();
        b.AddComponent<AudioSource>();
        var impact = b.AddComponent<box_controller2>();
        impact.sound = Clip("box");
        impact.color0 = new Color(0f, 0f, 0f);
        // The three effects start hidden and are added in level order, so child n-1 of the box
        // holds level n's effect.
        for (int level = 1; level <= 3; level++) Part($"Level {level} effect", b, 0f, 0f).SetActive(false);
        return b;
    }

    /// <summary>
    /// The parent is set first because assigning transform.parent keeps the world pose; the local
    /// offset written afterwards then stays relative to the parent, while in the other order the
    /// part would keep the offset as its world position.
    /// </summary>
    public static GameObject Part(string name, GameObject parent, float x, float y)
    {
        var part = new GameObject(name);
        part.transform.parent = parent.transform;
        part.transform.localPosition = new Vector3(x, y, 0f);
        return part;
    }

    public static AudioClip Clip(string name) => new AudioClip { name = name };
}
