/*
 * xUnit tests that build small scenes with the example's helpers, step the stub engine at 60
 * frames a second, and check the scripts through positions, flags and console lines. Engine keeps
 * its objects and time in static fields. The constructor, which xUnit runs anew for each test,
 * therefore clears them and points Console at a fresh StringWriter. Lines then holds only the
 * running test's output, print and Debug.Log included. The tests depend on running one at a time,
 * as xUnit does within one class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
    private readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        Engine.Objects.Clear();
        Engine.Time = 0;
        Console.SetOut(log);
    }

    private string[] Lines => log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

    private static void Run(float seconds)
    {
        // Rounding the frame count makes a float product such as 2.4f × 60 give exactly 144
        // frames, and 1/60f give one.
        for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
        {
            Engine.Step(1 / 60f);
        }
    }

    private static T Part<T>(string name, string tag = "Untagged") where T : Component, new()
    {
        var part = new GameObject(name) { tag = tag };
        part.AddComponent<Collider2D>();
        return part.AddComponent<T>();
    }

    /// <summary>
    /// The touched object is new, named and tagged alike, and stays in Engine.Objects.
    /// </summary>
    private static void Touch(Component script, string tag)
    {
        script.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = new GameObject(tag) { tag = tag } });
    }

    private static MoveTus Flyer()
    {
        var template = Part<Ball>("Ball");
        Engine.Objects.Remove(template.gameObject);
        var tus = Part<MoveTus>("Tus", "obj");
        tus.Ball = template.transform;
        // Placing the spawn point at (3, 4) keeps a ball's start apart from Tus, which starts at
        // the origin.
        new GameObject("BulletSpawnPoint").transform.position = new Vector3(3, 4, 0);
        return tus;
    }

    private static MoveDama Lady()
    {
        var dama = Part<MoveDama>("Dama", "Persone1");
        dama.myTrig = dama.GetComponent<Collider2D>();
        dama.upper = Part<Collider2D>("Ambrella", "Ambrella");
        dama.TriggerOfAmbrella = Part<Renderer>("TriggerOfAmbrella");
        dama.RendAmbrClose = Part<Renderer>("Close");
        dama.RendAmbrOpen = Part<Renderer>("Open");
        return dama;
    }

    [Fact]
    public void FlyerDropsABallAtOnceAndEverySecond()
    {
        Flyer();
        Run(1 / 60f);
        var ball = GameObject.Find("Ball(Clone)");
        Assert.NotNull(ball.GetComponent<Ball>());
        Assert.Equal((3f, 4f), (ball.transform.position.x, ball.transform.position.y));
        Run(2.4f);
        // By about 2.43 s there are three balls: the one from the first frame plus one for each
        // full second, each with a CYCLE TIMER line. None is destroyed, since nothing touches
        // them.
        Assert.Equal(3, Engine.Objects.Count(o => o.name == "Ball(Clone)"));
        Assert.Equal(3, Lines.Count(l => l == "CYCLE TIMER"));
    }

    [Fact]
    public void FlyerFliesLeftThenTurnsAtACard()
    {
        var tus = Flyer();
        Run(1 / 60f);
        // One frame moves Tus 0.04 to the left with the sprite flipped. After the card, one frame
        // to the right brings x back to 0, checked to 4 places because of float error.
        Assert.Equal((-0.04f, -1f), (tus.transform.position.x, tus.transform.localScale.x));
        Touch(tus, "card");
        Run(1 / 60f);
        Assert.Equal(0, tus.transform.position.x, 4);
        Assert.Equal(1, tus.transform.localScale.x);
    }

    [Theory]
    [InlineData("TR0", true, 0.008f)]
    [InlineData("TR2", true, -0.008f)]
    [InlineData("TR1", false, -0.008f)]
    [InlineData("TR3", false, 0.008f)]
    [InlineData("TR1", true, 0f)]
    [InlineData("TR0", false, 0f)]
    public void FlyerTiltsOnlyInTheTriggersOfItsHeading(string trigger, bool right, float speedup)
    {
        var tus = Flyer();
        Run(1 / 60f);
        if (right)
        {
            Touch(tus, "card");
        }
        var zone = Part<Collider2D>(trigger, trigger);
        tus.SendMessage("OnTriggerEnter2D", zone);
        Run(1 / 60f);
        Assert.Equal(speedup, tus.transform.position.y, 4);
        tus.SendMessage("OnTriggerExit2D", zone);
        Assert.Equal(0, tus.speedup);
    }

    [Fact]
    public void BallDriftsAndSlowsTheLadyDown()
    {
        var ball = Part<Ball>("Ball");
        Run(1 / 60f);
        // The first frame logs only "FORCE = " and the force, which is also the ball's first x
        // step, in either direction.
        var force = float.Parse(Lines.Single().Substring("FORCE = ".Length));
        Assert.InRange(force, 0.01f, 0.05f);
        Assert.Equal(force, Math.Abs(ball.transform.position.x), 4);
        var dama = Lady();
        ball.SendMessage("OnTriggerEnter2D", dama.myTrig);
        // Hitting Dama's myTrig switches that collider off, sets her speed to 0.1 and logs her
        // tag.
        Assert.Equal((false, 0.1f, "Persone1"), (dama.myTrig.enabled, dama.speed, Lines.Last()));
    }

    [Theory]
    [InlineData("Ambrella", true)]
    [InlineData("Ground", true)]
    [InlineData("card", false)]
    public void BallVanishesOnlyOnAnUmbrellaOrTheGround(string tag, bool vanishes)
    {
        Part<Ball>("Ball").SendMessage("OnTriggerEnter2D", Part<Collider2D>(tag, tag));
        // Destroy only flags the ball, and the frame's Step removes it, so Find sees the change
        // only after a frame.
        Run(1 / 60f);
        Assert.Equal(vanishes, GameObject.Find("Ball") == null);
    }

    [Fact]
    public void LadyWalksLeftAndTurnsAtEachCard()
    {
        var dama = Lady();
        Run(1 / 60f);
        Assert.False(dama.RendAmbrOpen.enabled || dama.TriggerOfAmbrella.enabled || dama.upper.enabled);
        // Dama walks 0.01 a frame facing left, and each card flips her: x goes to -0.01, then to 0
        // after the first touch, then back to -0.01 after the second.
        Assert.Equal((-0.01f, -1f), (dama.transform.position.x, dama.transform.localScale.x));
        Touch(dama, "card");
        Run(1 / 60f);
        Assert.Equal(1, dama.transform.localScale.x);
        Touch(dama, "card");
        Run(1 / 60f);
        Assert.Equal((-0.01f, -1f), (dama.transform.position.x, dama.transform.localScale.x));
    }

    [Fact]
    public void LadyOpensHerUmbrellaForThreeSecondsTwoSecondsAfterATap()
    {
        var dama = Lady();
        Run(1 / 60f);
        dama.SendMessage("OnMouseDown");
        // The tap comes at about 0.017 s, so 1.9 s later the umbrella is still shut and 0.2 s
        // later it is open; the delay is about 2 s.
        Run(1.9f);
        Assert.False(dama.RendAmbrOpen.enabled);
        Run(0.2f);
        Assert.Equal((true, false, true), (dama.RendAmbrOpen.enabled, dama.RendAmbrClose.enabled, dama.upper.enabled));
        // A tap while the umbrella is open neither restarts the cycle nor logs. Three seconds
        // later it is closed, with exactly three lines logged.
        dama.SendMessage("OnMouseDown");
        Run(3f);
        Assert.Equal((false, true, false), (dama.RendAmbrOpen.enabled, dama.RendAmbrClose.enabled, dama.upper.enabled));
        Assert.Equal(new[] { "start", "Ambrella Open", "Ambrella Close" }, Lines);
        // After the cycle a tap starts a new one, and TimeOpenAmbrella, called directly, opens the
        // umbrella at once.
        dama.SendMessage("OnMouseDown");
        Assert.Equal("start", Lines.Last());
        dama.TimeOpenAmbrella();
        Assert.Equal((true, false), (dama.RendAmbrOpen.enabled, dama.RendAmbrClose.enabled));
    }

    [Fact]
    public void ValetWalksWithoutTurningHisSpriteAndOpensHisUmbrella()
    {
        var valet = Part<MoveValet>("Valet");
        valet.RendAmbrClose = Part<Renderer>("Close");
        valet.RendAmbrOpen = Part<Renderer>("Open");
        Run(1 / 60f);
        Touch(valet, "card");
        valet.SendMessage("OnMouseDown");
        Run(2.1f);
        // The 1.25 fits a step of 0.01 a frame: one step left in the first frame, then 126 to the
        // right after the card, while his scale stays 1.
        Assert.Equal(1.25f, valet.transform.position.x, 4);
        Assert.Equal(1, valet.transform.localScale.x);
        Assert.True(valet.RendAmbrOpen.enabled);
        valet.SendMessage("OnMouseDown");
        Run(3f);
        Assert.False(valet.RendAmbrOpen.enabled);
        Assert.Single(Lines, "start");
        valet.TimeOpenAmbrella();
        Assert.True(valet.RendAmbrOpen.enabled);
    }

    [Fact]
    public void ZoneAlternatesClimbAndDescentOfTheFlyer()
    {
        var zone = Part<TriggersBehaviour>("Zone");
        zone.upper = Part<Collider2D>("ZoneUpper");
        zone.yToSetUp = 0.02f;
        zone.yToSetDown = -0.03f;
        var tus = Part<MoveTus>("Tus", "obj");
        zone.SendMessage("OnTriggerEnter2D", Part<Collider2D>("Card", "card"));
        Assert.Equal((false, false, 0f), (zone.upper.enabled, tus.isUp, tus.speedup));
        var flyer = tus.GetComponent<Collider2D>();
        zone.SendMessage("OnTriggerEnter2D", flyer);
        Assert.Equal((true, 0.02f), (tus.isUp, tus.speedup));
        zone.SendMessage("OnTriggerExit2D", flyer);
        Assert.Equal(0, tus.speedup);
        zone.SendMessage("OnTriggerEnter2D", flyer);
        Assert.Equal((false, -0.03f), (tus.isUp, tus.speedup));
        // One "Jordan" line for each message from the flyer, and none for the card.
        Assert.Equal(new[] { "Jordan", "Jordan", "Jordan" }, Lines);
    }

    [Fact]
    public void JumperMovesByTheLoggedOffsetOnBothAxes()
    {
        var jumper = Part<random>("Jumper");
        jumper.SendMessage("OnMouseDown");
        var offset = float.Parse(Lines.Single());
        Assert.InRange(offset, -1, 1);
        // The only logged line is the offset, which is applied to both x and y from the origin.
        Assert.Equal((offset, offset), (jumper.transform.position.x, jumper.transform.position.y));
    }

    [Fact]
    public void TimersLogHelloAndTheBlablaSequenceOnTime()
    {
        var timers = Part<NewBehaviourScript>("Timers");
        timers.StartCoroutine(timers.Blabla());
        var times = new Dictionary<string, double>();
        // Lines is reread each frame, and TryAdd keeps the first Engine.Time at which a line
        // appears, so each time is the end of the frame that logged it. The 0.02 s margin allows
        // about one frame.
        for (int frame = 0; frame < 18 * 60; frame++)
        {
            Engine.Step(1 / 60f);
            foreach (var line in Lines)
            {
                times.TryAdd(line, Engine.Time);
            }
        }
        foreach (var (line, at) in new[] { ("start", 0), ("hello", 0), ("1", 5), ("2", 10), ("3", 15), ("4", 15.4), ("5", 17.4) })
        {
            Assert.InRange(times[line], at, at + 0.02);
        }
    }

    [Fact]
    public void StopEndsBlablaButNotHello()
    {
        var timers = Part<NewBehaviourScript>("Timers");
        timers.StartCoroutine(timers.Blabla());
        Run(6);
        timers.Stop();
        Run(10);
        // Stop comes at 6 s, after "1" at 5 s and before "2" at 10 s. Hello keeps its schedule,
        // with six lines in 16 s.
        Assert.DoesNotContain("2", Lines);
        Assert.Equal(6, Lines.Count(l => l == "hello"));
    }
}
