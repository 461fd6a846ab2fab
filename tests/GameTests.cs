/*
 * Drives the game end to end: each test gets a fresh scene from Program.Build_scene, issues
 * Program.Step commands and checks positions, components and captured console output. Field
 * initializers run before the constructor, so the scene is built before Console.SetOut, and the
 * log holds only what Debug writes during the test.
 */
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

    Vector3 Position => ship.transform.position;

    ParticleSystem Flame(string name) => ship.transform.Find(name).GetComponent<ParticleSystem>();

    /// <summary>
    /// Seven pieces ten units apart: with rearmost 3.5 the expected z values are 3.5, 13.5 and so
    /// on up to 63.5.
    /// </summary>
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
        Assert.Equal(0f, Position.x);
        Assert.Equal(0.2f, Position.y);
        Assert.True(Flame("flame1").gameObject.activeSelf && Flame("flame2").gameObject.activeSelf);
    }

    [Fact]
    public void Road_is_laid_from_the_reference_prefab_or_else_the_first()
    {
        Program.Step("1");
        AssertRoad(3.5f);
        Assert.All(Program.Road().Take(2), g => Assert.Equal("Ground_Ref(Clone)", g.name));

        Program.Build_scene();
        // After a fresh Build_scene no active object is named Ground_Ref any more, so the road
        // must be cloned from Ground_1 instead.
        GameObject.Find("Ground_Ref").name = "Ground_3";
        Program.Step("1");
        Assert.All(Program.Road().Take(2), g => Assert.Equal("Ground_1(Clone)", g.name));
    }

    [Fact]
    public void Road_piece_left_behind_is_moved_seven_lengths_ahead()
    {
        Program.Step("1");
        // Until the ship passes z 11.5 the road stays put; then the piece at 3.5 moves seventy
        // ahead to 73.5, so the rearmost becomes 13.5.
        while (Position.z <= 11.5f)
        {
            AssertRoad(3.5f);
            Program.Step("1");
        }
        AssertRoad(13.5f);
    }

    [Fact]
    public void Arrows_steer_the_ship_short_of_the_edges()
    {
        Program.Step("1 RightArrow");
        // One step with the arrow moves 0.4, but a hundred more stop at 8.8 on either side.
        Assert.Equal(0.4f, Position.x, 3);
        Program.Step("100 RightArrow");
        Assert.Equal(8.8f, Position.x, 3);
        Program.Step("100 LeftArrow");
        Assert.Equal(-8.8f, Position.x, 3);
    }

    [Fact]
    public void Up_arrow_lifts_the_ship_below_2_and_it_sinks_no_lower_than_start()
    {
        Program.Step("1 UpArrow");
        Assert.Equal(0.4f, Position.y, 3);
        Program.Step("100 UpArrow");
        Assert.Equal(1.8f, Position.y, 3);
        Program.Step("1");
        // From 1.8 one step without UpArrow drops to 1.6, so sinking matches the lift of 0.2 per
        // step.
        Assert.Equal(1.6f, Position.y, 3);
        Program.Step("100");
        Assert.InRange(Position.y, 0.2f, 0.41f);
    }

    float Forward()
    {
        float z = Position.z;
        Program.Step("1");
        return Position.z - z;
    }

    [Fact]
    public void Ship_speeds_up_to_its_top_speed()
    {
        // The advance per step grows by 0.012, first 0.012 and then 0.024, and after a hundred
        // more steps holds at 0.8.
        Assert.Equal(0.012f, Forward(), 4);
        Assert.Equal(0.024f, Forward(), 4);
        Program.Step("100");
        Assert.Equal(0.8f, Forward(), 3);
    }

    [Fact]
    public void Flames_burn_full_while_flying()
    {
        Program.Step("1");
        Assert.All(new[] { Flame("flame1"), Flame("flame2") }, f => Assert.Equal((5f, 1.5f), (f.main.startSpeed, f.main.startSize)));
    }

    [Fact]
    public void Hit_takes_health_and_shrinks_the_green_bar()
    {
        Program.Step("1");
        Program.Step("hit");
        Assert.Equal(90, Ship_controler.vaisseau_health);
        Assert.Contains("Collision !! you loose 10 HP, reste 90 HP", log.ToString());

        Program.Step("1");
        // 90 of 100 health scaled to the red bar's width of 200 gives 180, checked one step after
        // the hit.
        Assert.Equal(180f, Maingame.Instance.bar_health_green.rectTransform.sizeDelta.x, 3);
        Assert.Equal(200f, Maingame.Instance.bar_health_red.rectTransform.sizeDelta.x);
    }

    [Fact]
    public void Losing_all_health_ends_the_game_and_the_ship_falls()
    {
        Program.Step("1");
        // Eleven hits of 10 would pass zero, yet health must stop at 0 and the loss message appear
        // exactly once.
        for (int hit = 0; hit < 11; hit++)
        {
            Program.Step("hit");
        }
        Assert.Equal(0, Ship_controler.vaisseau_health);
        Assert.Single(log.ToString().Split('\n'), line => line.Contains("YOU LOOSE BRO !!"));

        Program.Step("1");
        Assert.All(new[] { Flame("flame1"), Flame("flame2") }, f => Assert.Equal((false, 1f), (f.gameObject.activeSelf, f.main.startSpeed)));
        Assert.False(ship.GetComponent<BoxCollider>().isTrigger);
        Rigidbody body = ship.GetComponent<Rigidbody>();
        Assert.True(!body.isKinematic && body.useGravity);

        Vector3 fallen = Position;
        Program.Step("10 RightArrow UpArrow");
        Assert.Equal(fallen, Position);
    }

    [Fact]
    public void Second_game_destroys_itself_and_the_first_goes_on()
    {
        Program.Step("1");
        Maingame first = Maingame.Instance;
        new GameObject("Maingame").AddComponent<Maingame>();
        Assert.Contains("destroyed instance of maingame existing", log.ToString());
        Assert.Same(first, Maingame.Instance);

        Assert.True(Forward() > 0f);
    }
}
