// The host's part: builds the game's one scene in code, with the scripts of src/ on the stand-in
// engine, plays it at 60 frames a game second for 20 game seconds, and hands over the taps and
// contacts that the engine's input and physics would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Adds a Collider2D before T, so every part can be the other side of a contact. With T =
// Collider2D the object holds two, and GetComponent<Collider2D> finds the first one, not the one
// returned.
T Part<T>(string name, string tag = "Untagged") where T : Component, new()
{
    var part = new GameObject(name) { tag = tag };
    part.AddComponent<Collider2D>();
    return part.AddComponent<T>();
}

// Each side gets the other's first Collider2D, as both objects hear a trigger; a side whose
// scripts lack the handler does nothing.
void Trigger(string message, Component a, Component b)
{
    a.SendMessage(message, b.GetComponent<Collider2D>());
    b.SendMessage(message, a.GetComponent<Collider2D>());
}

void Collide(Component a, Component b)
{
    a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
    b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
}

var ball = Part<Ball>("Ball");
// Outside Engine.Objects the template gets no Start or Update and GameObject.Find skips it, so
// only its "(Clone)" copies play.
Engine.Objects.Remove(ball.gameObject); // a prefab: a template outside the scene
var tus = Part<MoveTus>("Tus", "obj");
tus.Ball = ball.transform;
// No script holds this object, yet the tests show new balls starting at its position; the loop
// keeps it on Tus.
var spawn = new GameObject("BulletSpawnPoint");

var dama = Part<MoveDama>("Dama", "Persone1");
// Dama's first Collider2D, the one Trigger hands a ball at frame 540.
dama.myTrig = dama.GetComponent<Collider2D>();
dama.upper = Part<Collider2D>("Ambrella", "Ambrella");
dama.TriggerOfAmbrella = Part<Renderer>("TriggerOfAmbrella");
dama.RendAmbrClose = Part<Renderer>("DamaAmbrellaClose");
dama.RendAmbrOpen = Part<Renderer>("DamaAmbrellaOpen");

var valet = Part<MoveValet>("Valet");
valet.RendAmbrClose = Part<Renderer>("ValetAmbrellaClose");
valet.RendAmbrOpen = Part<Renderer>("ValetAmbrellaOpen");

var card = Part<Collider2D>("Card", "card");
var ground = Part<Collider2D>("Ground", "Ground");
// Per the tests, Tus tilts in TR0 and TR2 only while heading right, and in TR1 and TR3 only while
// heading left. So entering TR0 at frame 230, before the card at frame 300 turns it, leaves
// speedup at 0.
var tr = Enumerable.Range(0, 4).Select(i => Part<Collider2D>("TR" + i, "TR" + i)).ToArray();
var zone = Part<TriggersBehaviour>("Zone");
zone.upper = Part<Collider2D>("ZoneUpper");
// Per the tests, entries by Tus alternate a climb at yToSetUp with a descent at yToSetDown, and an
// exit resets speedup to 0.
zone.yToSetUp = 0.02f;
zone.yToSetDown = -0.02f;
var jumper = Part<random>("Jumper");
var timers = Part<NewBehaviourScript>("Timers");
// Started by the host; its first step runs inside StartCoroutine, before the script's own Start.
timers.StartCoroutine(timers.Blabla());

// Finds the oldest clone still in the scene; destroyed balls leave the list at the end of a Step.
Transform Ball() => GameObject.Find("Ball(Clone)").transform;
// Keyed by frame, and frame 200 is 3.33 s. That is past the 2 s the tests show between a tap at
// frame 60 and Dama's umbrella opening. Stop at frame 1020 (17 s) comes before the Blabla line
// that the timing test expects at 17.4 s.
var events = new Dictionary<int, (string what, Action act)>
{
    [30] = ("tap on Jumper", () => jumper.SendMessage("OnMouseDown")),
    [60] = ("tap on Dama", () => dama.SendMessage("OnMouseDown")),
    [90] = ("tap on Valet", () => valet.SendMessage("OnMouseDown")),
    [120] = ("tap on Dama during her umbrella cycle", () => dama.SendMessage("OnMouseDown")),
    [150] = ("Dama and Valet meet a card", () => { Collide(dama, card); Collide(valet, card); }),
    [200] = ("a ball meets Dama's open umbrella", () => Trigger("OnTriggerEnter2D", Ball(), dama.upper)),
    [230] = ("Tus, moving left, enters TR0", () => Trigger("OnTriggerEnter2D", tus, tr[0])),
    [300] = ("Tus meets a card", () => Collide(tus, card)),
    [330] = ("Tus, moving right, enters TR0", () => Trigger("OnTriggerEnter2D", tus, tr[0])),
    [345] = ("Tus, moving right, enters TR1", () => Trigger("OnTriggerEnter2D", tus, tr[1])),
    [360] = ("Tus leaves TR0", () => Trigger("OnTriggerExit2D", tus, tr[0])),
    [420] = ("Tus enters Zone", () => Trigger("OnTriggerEnter2D", tus, zone)),
    [450] = ("Tus leaves Zone", () => Trigger("OnTriggerExit2D", tus, zone)),
    [480] = ("Tus enters Zone again", () => Trigger("OnTriggerEnter2D", tus, zone)),
    [510] = ("Tus leaves Zone", () => Trigger("OnTriggerExit2D", tus, zone)),
    [540] = ("a ball meets Dama", () => Trigger("OnTriggerEnter2D", Ball(), dama)),
    [570] = ("a ball meets the ground", () => Trigger("OnTriggerEnter2D", Ball(), ground)),
    [600] = ("a ball meets a card", () => Trigger("OnTriggerEnter2D", Ball(), card)),
    [660] = ("tap on Jumper", () => jumper.SendMessage("OnMouseDown")),
    [1020] = ("Timers.Stop", () => timers.Stop()),
};

for (int frame = 1; frame <= 1200; frame++)
{
    // Set before the step, so a ball made in this frame's Update starts where Tus stood after the
    // previous frame.
    spawn.transform.position = tus.transform.position;
    Engine.Step(1 / 60f);
    // Events act after the step, so their effect shows from the next Update; frame 60 prints 1.00
    // s.
    if (events.TryGetValue(frame, out var e))
    {
        MonoBehaviour.print($"-- {frame / 60f:F2} s: {e.what}");
        e.act();
        if (e.what.StartsWith("Tus"))
        {
            MonoBehaviour.print($"   Tus speedup {tus.speedup}, isUp {tus.isUp}");
        }
    }
}

MonoBehaviour.print($"Tus at {tus.transform.position}, scale x {tus.transform.localScale.x}");
MonoBehaviour.print($"Dama at {dama.transform.position}, scale x {dama.transform.localScale.x}, speed {dama.speed}, myTrig {dama.myTrig.enabled}, umbrella open {dama.RendAmbrOpen.enabled}");
MonoBehaviour.print($"Valet at {valet.transform.position}, scale x {valet.transform.localScale.x}, umbrella open {valet.RendAmbrOpen.enabled}");
MonoBehaviour.print($"Jumper at {jumper.transform.position}; balls left: {Engine.Objects.Count(o => o.name == "Ball(Clone)")}");
