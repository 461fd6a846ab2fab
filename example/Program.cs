// Plays the host's part on the Unity stand-in: builds what the game's scene holds, runs frames with keys
// held, and reports the state after each step read from standard input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Shared by Step, State and Flame, and replaced on every Build_scene call, so those methods
    /// always work on the latest scene.
    /// </summary>
    static GameObject ship;
    static Maingame game;

    public static void Main()
    {
        Build_scene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Step(line));
        }
    }

    // Loads the scene anew, in place of the last one, as Unity does.
    public static GameObject Build_scene()
    {
        Engine.ClearScene();
        ship = new GameObject("Vaisseau");
        ship.AddComponent<BoxCollider>().isTrigger = true;
        Rigidbody body = ship.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        ship.AddComponent<Ship_controler>();
        foreach (string flame in new[] { "flame1", "flame2" })
        {
            // The flames are parented under the ship so that Flame can find them by name with
            // transform.Find.
            new GameObject(flame).AddComponent<ParticleSystem>().transform.parent = ship.transform;
        }

        game = new GameObject("Maingame").AddComponent<Maingame>();
        game.bar_health_red = Bar("bar_red");
        game.bar_health_green = Bar("bar_green");
        GameObject[] grounds = new[] { "Ground_1", "Ground_Ref", "Ground_2" }.Select(Ground).ToArray();
        // The private field is set through reflection, with the three grounds in this order:
        // Ground_1, Ground_Ref, Ground_2.
        Field("ref_Grouds_Prefabs").SetValue(game, grounds);
        return ship;
    }

    static Image Bar(string name)
    {
        Image bar = new GameObject(name).AddComponent<Image>();
        // The 200 width is what State reports for each bar until the game resizes it.
        bar.rectTransform.sizeDelta = new Vector2(200f, 20f);
        return bar;
    }

    static GameObject Ground(string name)
    {
        GameObject ground = new GameObject(name);
        GameObject road = new GameObject("road");
        road.transform.parent = ground.transform;
        road.transform.localScale = new Vector3(20f, 1f, 10f);
        return ground;
    }

    /// <summary>
    /// Only non-public instance fields are searched, so a public field of the same name would not
    /// be found.
    /// </summary>
    static FieldInfo Field(string name) => typeof(Maingame).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);

    // The road pieces the game has laid, rearmost first at the start.
    public static GameObject[] Road() => (GameObject[])Field("lst_Grounds_On_stage").GetValue(game);

    // `N [KEY ...]` runs N frames with those keys held; `hit` stands in for the physics engine's collision.
    public static string Step(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only a line whose sole word is hit counts here; "hit 2" fails the frame-count parse
        // below and is rejected.
        if (words.SequenceEqual(new[] { "hit" }))
        {
            ship.SendMessage("OnTriggerEnter", new BoxCollider());
        }
        else if (words.Length > 0 && int.TryParse(words[0], out int frames) && frames >= 0
            && words.Skip(1).All(k => Enum.TryParse(k, out KeyCode key) && Enum.IsDefined(key)))
        {
            // Held keys are replaced rather than added to, so "0" runs no frames but releases
            // every key and still reports the state.
            Input.heldKeys.Clear();
            Input.heldKeys.UnionWith(words.Skip(1).Select(Enum.Parse<KeyCode>));
            for (int i = 0; i < frames; i++)
            {
                Engine.RunFrame();
            }
        }
        else
        {
            // A negative count, an unknown key, or a bare number such as 999 that Enum.TryParse
            // would accept but IsDefined refuses, rejects the whole line before the held keys
            // change.
            return "can't read: " + line;
        }
        return State();
    }

    static string State()
    {
        Vector3 p = ship.transform.position;
        // The list can be null before the game fills it; the null-conditional calls then print an
        // empty road range instead of throwing.
        GameObject[] road = Road();
        return $"frame {Time.frameCount}: ship {p.x:F2} {p.y:F2} {p.z:F2}, HP {Ship_controler.vaisseau_health}, "
            + $"bar green {game.bar_health_green.rectTransform.sizeDelta.x:F2} red {game.bar_health_red.rectTransform.sizeDelta.x:F2}, "
            + $"{Flame("flame1")}, {Flame("flame2")}, road {road?.Min(g => g.transform.position.z):F2} to {road?.Max(g => g.transform.position.z):F2}, "
            + $"kinematic {ship.GetComponent<Rigidbody>().isKinematic}";
    }

    static string Flame(string name)
    {
        ParticleSystem flame = ship.transform.Find(name).GetComponent<ParticleSystem>();
        // activeSelf reads the flame's own flag, not whether its parent is active.
        return $"{name} {(flame.gameObject.activeSelf ? "on" : "off")} speed {flame.main.startSpeed}";
    }
}
