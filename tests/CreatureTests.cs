/*
 * Drives the creature attack components through the shared test host and checks the order, timing
 * and positions of their phase events. Creature<T> places a Player-tagged target and builds the
 * component with a marker prefab. It also hooks a recorder onto each of the five phase
 * UnityEvents, so every test reads the same events list through Sequence and First. The
 * constructor resets the host before each test, and the Host collection keeps these test classes
 * from running in parallel over that shared state. VerticalRound and NoTarget hold scenarios
 * shared by several component versions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

[Collection("Host")]
public class CreatureTests
{
    public CreatureTests() { Host.Reset(); }

    /// <summary>
    /// Read by reflection in Creature&lt;T&gt;, so each type under test must expose public
    /// UnityEvent fields with exactly these names, or the lookup fails before the component exists.
    /// </summary>
    private static readonly string[] Phases = { "onIdle", "onEmerging", "onAttacking", "onDiving", "onCycleComplete" };

    /// <summary>Each phase event as it fires: name (a * when a marker is out), time and position.</summary>
    private readonly List<(string name, float time, Vector3 pos)> events = new List<(string, float, Vector3)>();

    /// <summary>
    /// Space-joined recorded names such as "Emerging Attacking Diving* Idle". The "on" prefix is
    /// already stripped when the event is recorded.
    /// </summary>
    private string Sequence => string.Join(" ", events.Select(e => e.name));
    /// <summary>
    /// Matches by prefix, so First("Diving") also finds a "Diving*" entry. It throws if no such
    /// event was recorded.
    /// </summary>
    private (string name, float time, Vector3 pos) First(string name) => events.First(e => e.name.StartsWith(name));

    private T Creature<T>(Vector3 target, Action<T> setup = null) where T : MonoBehaviour
    {
        // The target exists before the creature is made, so it is already in the scene when the
        // component is created.
        Scene.Object("Player", target, "Player");
        // A spawned copy of this prefab is named Marker(Clone), which is how each recorder tells
        // whether a marker is out.
        GameObject marker = Host.Prefab("Marker");
        return Scene.Make<T>("Creature", c =>
        {
            Host.Set(c, "targetTag", "Player");
            Host.Set(c, "targetMarkerPrefab", marker);
            // Each listener captures its own phase string and records the name without "on", a *
            // if a Marker(Clone) object exists at that moment, Time.time and the creature
            // position.
            foreach (string phase in Phases)
            {
                ((UnityEvent)typeof(T).GetField(phase).GetValue(c)).AddListener(() =>
                    events.Add((phase.Substring(2) + (GameObject.Find("Marker(Clone)") != null ? "*" : ""), Time.time, c.transform.position)));
            }
            // The caller's setup runs after the defaults, so it can override targetTag or add more
            // listeners.
            setup?.Invoke(c);
        });
    }

    /// <summary>
    /// Maps eulerAngles.x from 0..360 to -180..180, so 330 becomes -30 and a tilt either way can be
    /// range-checked.
    /// </summary>
    private static float Pitch(Transform t) => t.eulerAngles.x > 180f ? t.eulerAngles.x - 360f : t.eulerAngles.x;

    /// <summary>
    /// Rounds("A B", 3) gives "A B A B A B".
    /// </summary>
    private static string Rounds(string round, int n) => string.Join(" ", Enumerable.Repeat(round, n));

    private static void Near(Vector3 expected, Vector3 actual, float tolerance)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected} got {actual}");
    }

    [Fact]
    public void CreatureAttack()
    {
        // After one frame the creature sits 5 below the origin, not under the target at x = 5.
        CreatureAttack creature = Creature<CreatureAttack>(new Vector3(5, 0, 0));
        Host.Frame();
        Assert.Equal(new Vector3(0, -5, 0), creature.transform.position);

        Host.Run(22f);
        // Three rounds, then CycleComplete and a fresh Idle. The * appears only on Diving, so a
        // marker is out then and gone by every other event.
        Assert.Equal(Rounds("Emerging Attacking Diving* Idle", 3) + " CycleComplete Idle", Sequence);
        // Precision 2 compares to two decimal places: the first Emerging fires at 2 s.
        Assert.Equal(2f, First("Emerging").time, 2);
        // The attack point is the target's x at height 10, and Idle comes back down at the
        // target's x rather than at home x = 0.
        Assert.True(First("Attacking").pos.y >= 9.9f);
        Near(new Vector3(5, 10, 0), First("Attacking").pos, 0.1f);
        Near(new Vector3(5, -5, 0), First("Idle").pos, 0.01f);
        Assert.Null(GameObject.Find("Marker(Clone)"));
    }

    [Fact]
    public void CreatureAttackV2()
    {
        CreatureAttackV2 creature = Creature<CreatureAttackV2>(new Vector3(6, 0, 0));
        // Samples y after every frame to catch the top of the arc, which lies between recorded
        // events.
        float peak = float.MinValue;
        for (int i = 0; i < 700; i++)
        {
            Host.Frame();
            peak = Mathf.Max(peak, creature.transform.position.y);
        }
        Assert.Equal(Rounds("Emerging Attacking Diving* Idle", 3) + " CycleComplete Idle", Sequence);
        Assert.Equal(2f, First("Emerging").time, 2);
        // V2 fires Attacking still at y = -5 under the target and returns home to x = 0, peaking
        // near 2.4 in between.
        Near(new Vector3(6, -5, 0), First("Attacking").pos, 0.6f);
        Near(new Vector3(0, -5, 0), First("Idle").pos, 0.6f);
        Assert.InRange(peak, 2.3f, 2.5f);
    }

    [Fact]
    public void CreatureAttackV2b()
    {
        // Dolphin mode rises to the target and jumps back home each round.
        Creature<CreatureAttackV2b>(new Vector3(6, 0, 0));
        Host.Run(16f);
        Assert.Equal(Rounds("Emerging Attacking Idle", 3) + " CycleComplete Idle", Sequence);
        Assert.Equal(2f, First("Emerging").time, 2);
        // Every round, not only the first, must start under the target and end at home.
        foreach (var e in events.Where(e => e.name == "Attacking")) Near(new Vector3(6, -5, 0), e.pos, 0.6f);
        foreach (var e in events.Where(e => e.name == "Idle")) Near(new Vector3(0, -5, 0), e.pos, 0.6f);
        Assert.Null(GameObject.Find("Marker(Clone)"));
    }

    /// <summary>Vertical mode: slide under the target, rise, hover after the nearest target, drop, marker removed.</summary>
    private void VerticalRound<T>(bool follows) where T : MonoBehaviour
    {
        // The added listener creates a Player at (8, 10, 0) as Attacking fires, nearer the
        // hovering creature than the one at (6, 0, 0). The follows flag says whether the hover
        // should track it.
        Creature<T>(new Vector3(6, 0, 0), c =>
        {
            Host.Set(c, "verticalMode", true);
            ((UnityEvent)typeof(T).GetField("onAttacking").GetValue(c)).AddListener(() => Scene.Object("Player", new Vector3(8, 10, 0), "Player"));
        });
        // One vertical round fits in 9 s, so exactly one sequence with no CycleComplete.
        Host.Run(9f);
        Assert.Equal("Emerging Attacking Diving* Idle", Sequence);
        // The rise stops at y = 9.9 directly above the first target's x.
        Near(new Vector3(6, 9.9f, 0), First("Attacking").pos, 0.01f);
        // The hover lasts about 2 s, compared to one decimal place.
        Assert.Equal(2f, First("Diving").time - First("Attacking").time, 1);
        // With follows the hover ends at the new target's x = 8; otherwise it stays at x = 6.
        Near(new Vector3(follows ? 8 : 6, 9.9f, 0), First("Diving").pos, 0.01f);
        Near(new Vector3(follows ? 8 : 6, -5, 0), First("Idle").pos, 0.01f);
        Assert.Null(GameObject.Find("Marker(Clone)"));
    }

    [Fact]
    public void CreatureAttackV2bVertical()
    {
        VerticalRound<CreatureAttackV2b>(true);
    }

    [Fact]
    public void CreatureAttackV3()
    {
        Creature<CreatureAttackV3>(new Vector3(6, 0, 0), c => c.dolphinMode = false);
        Host.Run(23f);
        Assert.Equal(Rounds("Emerging Attacking Diving* Idle", 3) + " CycleComplete Idle", Sequence);
        Assert.Equal(2f, First("Emerging").time, 2);
        // 3.2 s from the 2 s emergence to Attacking, and later 1.6 s from Diving to Idle.
        Assert.Equal(3.2f, First("Attacking").time - 2f, 1);
        Near(new Vector3(6, 10, 0), First("Attacking").pos, 0.1f);
        Assert.Equal(1.6f, First("Idle").time - First("Diving").time, 1);
        Near(new Vector3(0, -5, 0), First("Idle").pos, 0.1f);
    }

    [Fact]
    public void CreatureAttackV3Vertical()
    {
        VerticalRound<CreatureAttackV3>(true);
    }

    /// <summary>No object carries the tag: the creature still goes round and home, on the curve and vertically.</summary>
    private void NoTarget<T>() where T : MonoBehaviour
    {
        // Each pass starts from a clean host and an empty event list, so the curve run and the
        // vertical run are checked separately.
        foreach (bool vertical in new[] { false, true })
        {
            Host.Reset();
            events.Clear();
            // Retags the search to Enemy, which no object in this scene carries.
            Creature<T>(new Vector3(6, 0, 0), c => { Host.Set(c, "targetTag", "Enemy"); Host.Set(c, "verticalMode", vertical); });
            Host.Run(10f);
            // Only the first round is checked. Diving has no *, so no marker was spawned without a
            // target.
            Assert.StartsWith("Emerging Attacking Diving Idle", Sequence);
            Near(new Vector3(0, -5, 0), First("Idle").pos, 0.1f);
        }
    }

    [Fact]
    public void CreatureAttackV3NoTarget()
    {
        NoTarget<CreatureAttackV3>();
    }

    [Fact]
    public void CreatureAttackV4()
    {
        CreatureAttackV4 creature = Creature<CreatureAttackV4>(new Vector3(10, 0, 0));
        // At 3 s the pitch lies in -45..-30 and at 7 s in 20..45, so the body tilts opposite ways
        // at the two points of the arc.
        Host.Run(3f);
        Assert.InRange(Pitch(creature.transform), -45f, -30f);
        Host.Run(4f);
        Assert.InRange(Pitch(creature.transform), 20f, 45f);
        Host.Run(18f);
        Assert.Equal(Rounds("Emerging Attacking Diving* Idle", 3) + " CycleComplete Idle", Sequence);
        // Emerging to Attacking takes 3.6 s here, with the target at x = 10.
        Assert.Equal(3.6f, First("Attacking").time - First("Emerging").time, 1);
        Near(new Vector3(10, 10, 0), First("Attacking").pos, 0.1f);
        Assert.Equal(1.8f, First("Idle").time - First("Diving").time, 1);
        Near(new Vector3(0, -5, 0), First("Idle").pos, 0.3f);
    }

    [Fact]
    public void CreatureAttackV4Vertical()
    {
        // V4 passes false: its hover stays at x = 6 instead of moving to the new target.
        VerticalRound<CreatureAttackV4>(false);
    }

    [Fact]
    public void CreatureAttackV4NoTarget()
    {
        NoTarget<CreatureAttackV4>();
    }
}
