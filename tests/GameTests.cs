using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's scene and the game's state are static, so these tests run one after the other,
// each in a scene built anew by the example.
public class GameTests
{
    readonly GameObject ship = Program.Build_scene();
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        Console.SetOut(log);
    }

    ParticleSystem Flame(string name) => ship.transform.Find(name).GetComponent<ParticleSystem>();

    static void AssertRoad(float rearmost)
    {
        float[] z = Program.Road().Select(g => g.transform.position.z).OrderBy(z => z).ToArray();
        Assert.Equal(Enumerable.Range(0, 7).Select(i => rearmost + 10f * i), z);
    }

    [Fact]
    public void Start_sets_health_ship_and_flames()
    {
        Program.Step("1");

        Assert.Equal(100, Ship_controler.vaisseau_health);
        Assert.Contains("Game is start you have 100 HP", log.ToString());
        Assert.Equal(0f, ship.transform.position.x);
        Assert.Equal(0.2f, ship.transform.position.y);
        Assert.True(Flame("flame1").gameObject.activeSelf && Flame("flame2").gameObject.activeSelf);
        AssertRoad(3.5f);
        Assert.All(Program.Road().Take(2), g => Assert.Equal("Ground_Ref(Clone)", g.name));
    }
}
