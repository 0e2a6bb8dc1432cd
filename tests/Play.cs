/*
 * Base fixture for the play tests: the constructor resets Host, registers a "Stage" scene whose
 * callback bumps loads, loads it, and zeroes the counter, and Dispose fails the test if
 * Host.Errors is not empty. The helpers build tagged objects and prefabs, count clones by tag,
 * read clip names an AudioSource played, and compare vectors within 0.01. The assembly attribute
 * runs tests one at a time, since they share Host, scene and time state.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays in a fresh scene named "Stage"; loads counts its reloads.
public abstract class Play : IDisposable
{
    /// <summary>
    /// Length of one frame, passed to Host.Step in every test.
    /// </summary>
    protected const float F = 1f / 60f;
    protected int loads;

    protected Play()
    {
        Host.Reset();
        Host.Register("Stage", () => loads++);
        Host.Load("Stage");
        // Zeroing after the first Load discards any count from the initial load, so a test sees 1
        // only after one further load of Stage.
        loads = 0;
    }

    public void Dispose() => Assert.Empty(Host.Errors);

    protected static GameObject Obj(string name, float x = 0f, float y = 0f, string tag = "Untagged", GameObject parent = null)
    {
        var o = new GameObject(name) { tag = tag };
        // The parent is set before localPosition, so x and y are offsets from the parent rather
        // than world coordinates.
        if (parent is not null) o.transform.parent = parent.transform;
        o.transform.localPosition = new Vector3(x, y, 0f);
        return o;
    }

    protected static GameObject Box() => Obj("Box", tag: "Box");
    protected static Text Text() => Obj("HP").AddComponent<Text>();

    // Prefabs are tagged with their name, so their clones can be counted.
    protected static GameObject Prefab(string tag, bool body = false)
    {
        GameObject p = Host.Prefab(tag);
        p.tag = tag;
        if (body) p.AddComponent<Rigidbody>();
        return p;
    }

    protected static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static string[] Played(GameObject o) => o.GetComponent<AudioSource>().played.Select(c => c.name).ToArray();

    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, got {actual}");

    /// <summary>
    /// The press and the release each get their own frame, so code under test sees the button go
    /// down in one step and come up in the next.
    /// </summary>
    protected static void Click(int button)
    {
        Host.PressButton(button);
        Host.Step(F);
        Host.ReleaseButton(button);
        Host.Step(F);
    }
}
