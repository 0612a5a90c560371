/*
 * Base class for scene tests. Its constructor walks up from the test binaries to the project
 * folder, makes its src folder current, loads the named scene and runs one frame. The static
 * helpers then drive play through Engine by stepping frames, pressing keys, setting the mouse from
 * world coordinates and finding objects by name. They also start the match with the hero placed
 * where a test needs it. Every helper acts on Engine's shared static state.
 */
using System;
using System.IO;
using StandIn;
using UnityEngine;

// loads a scene as the start builds it and drives the stand-in's host side
public abstract class Scene
{
    protected Scene(string name = "Game")
    {
        string dir = AppContext.BaseDirectory;
        // This climbs one folder at a time until it reaches one that holds
        // src/Assembly-CSharp.csproj, and the scene loads relative to that src folder.
        while (!File.Exists(Path.Combine(dir, "src", "Assembly-CSharp.csproj")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        Directory.SetCurrentDirectory(Path.Combine(dir, "src"));
        Engine.LoadScene(name);
        Engine.Frames(1);
    }

    protected static GameObject Find(string name, int nth = 1)
    {
        foreach (GameObject g in Engine.Objects)
        {
            // The pre-decrement counts matches, so nth = 2 returns the second object with this
            // name in Engine.Objects order. It returns null if there are fewer matches.
            if (g.name == name && --nth == 0)
            {
                return g;
            }
        }
        return null;
    }

    protected static int Count(string name)
    {
        int n = 0;
        foreach (GameObject g in Engine.Objects)
        {
            n += g.name == name ? 1 : 0;
        }
        return n;
    }

    protected static void Frames(int n) => Engine.Frames(n);

    /// <summary>
    /// One frame runs with the key held and one after it is released, so a single call spans two
    /// frames.
    /// </summary>
    protected static void Key(KeyCode key)
    {
        Engine.Press(key);
        Engine.Frames(1);
        Engine.Release(key);
        Engine.Frames(1);
    }

    protected static void MouseAt(float x, float y)
    {
        Engine.Mouse(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)));
    }

    /// <summary>
    /// The condition is checked before each frame, up to most frames, and then once more. It
    /// returns false only if the condition still fails after the last frame.
    /// </summary>
    protected static bool FramesUntil(Func<bool> done, int most = 600)
    {
        for (int i = 0; i < most && !done(); i++)
        {
            Engine.Frames(1);
        }
        return done();
    }

    protected static CentralServer Server => Find("CentralServer").GetComponent<CentralServer>();

    // starts the match with the default hero and puts it, its walk target and the camera at (x, y)
    protected static Data StartAt(float x, float y)
    {
        // The match starts with messages to the server and the camera, and one frame runs before
        // the player is read from the server.
        Engine.Send(Find("CentralServer"), "CreatePlayer");
        Engine.Send(Find("MainCamera"), "GameStart");
        Frames(1);
        Data hero = Server.player.GetComponent<Data>();
        Place(hero.gameObject, x, y);
        return hero;
    }

    protected static void Place(GameObject hero, float x, float y)
    {
        hero.transform.position = new Vector3(x, y, 0);
        // The walk target is set to the same spot, so it matches the hero's new position.
        Server.toPoint = hero.transform.position;
        Camera.main.transform.position = new Vector3(x, y, -10);
        Frames(1);
    }

    // N or M at the mouse: a red or a blue soldier
    protected static Data Spawn(KeyCode key, float x, float y)
    {
        MouseAt(x, y);
        Key(key);
        GameObject last = null;
        // This returns the last object tagged Soldier in Engine.Objects order, which is taken as
        // the one just spawned.
        foreach (GameObject g in Engine.Objects)
        {
            if (g.tag == "Soldier")
            {
                last = g;
            }
        }
        return last.GetComponent<Data>();
    }

    protected static float Hp(Data d) => d.abilitys.dynamic_vitality;

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        // Vectors count as equal within 0.001, and on failure the message shows both.
        Xunit.Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
    }
}
