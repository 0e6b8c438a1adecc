/*
 * Tests the item, stats, MP and shop components one by one on a fresh host. Most tests call public
 * methods directly and check fields, spawned objects, UnityEvent counts and warning logs. Inactive
 * makes disabled GameObjects that stand for items, so activation can be read from activeSelf.
 * Gauge makes the MpManager01 gauge that MpAttack and MpGain change without being given a
 * reference to it. The ScriptableObject tests check default field values only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

[Collection("Host")]
public class ItemsTests
{
    public ItemsTests() { Host.Reset(); }

    /// <summary>
    /// Starts inactive so a later activation shows in activeSelf.
    /// </summary>
    private static GameObject Inactive(string name) { GameObject go = new GameObject(name); go.SetActive(false); return go; }

    /// <summary>
    /// MpAttack and MpGain are never handed this object, yet its Mp changes when they run.
    /// </summary>
    private static MpManager Gauge(float mp) => Scene.Make<MpManager>("MpManager01", m => { m.Mp = mp; m.maxMp = 100f; });

    [Fact]
    public void ItemGenerator()
    {
        Transform spawn = Scene.Object("Spawn", new Vector3(1, 2, 3)).transform;
        ItemGenerator gen = Scene.Make<ItemGenerator>("Gen", g =>
        {
            g.tag = "Gen";
            g.spawnPositionObject = spawn;
            g.itemDatas.Add(new ItemData { itemID = 1, itemPrefab = Host.Prefab("A") });
            g.itemDatas.Add(new ItemData { itemID = 2, itemPrefab = Host.Prefab("B") });
        });
        // Other links only to generators tagged Gen.
        ItemGenerator other = Scene.Make<ItemGenerator>("Other", g => Host.Set(g, "linkedGeneratorTag", "Gen"));
        Host.Frame();
        // Two calls spawn A and B once each at the spawn point and record both IDs as excluded.
        gen.GenerateRandomItem();
        gen.GenerateRandomItem();
        Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("A(Clone)").transform.position);
        Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("B(Clone)").transform.position);
        Assert.Equal(new[] { 1, 2 }, gen.excludedItemIDs.OrderBy(i => i));
        // With every ID excluded, the third call spawns nothing and logs a warning.
        gen.GenerateRandomItem();
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<GameObject>().Count(g => g.name.EndsWith("(Clone)")));
        Assert.Contains(Host.Logs, l => l.StartsWith("Warning: "));
        // Copying from the Gen-tagged generator gives other the same IDs.
        other.CopyExcludedItemIDsFromOther();
        Assert.Equal(gen.excludedItemIDs, other.excludedItemIDs);
        other.tag = "Gen";
        other.excludedItemIDs.Remove(1);
        Host.Set(gen, "linkedGeneratorTag", "Gen"); // gen itself is found first
        gen.CopyExcludedItemIDsFromOther();
        Assert.Equal(new[] { 2 }, gen.excludedItemIDs);
    }

    [Fact]
    public void IDitemListActive()
    {
        GameObject[] items = { Inactive("I1"), Inactive("I2"), Inactive("I3") };
        int none = 0;
        IDitemListActive list = Scene.Make<IDitemListActive>("List", l =>
        {
            for (int i = 0; i < 3; i++) l.itemDatas.Add(new ItemData { itemID = i + 1, itemPrefab = items[i] });
            // Two of the three items are activated on the first frame.
            Host.Set(l, "numberOfItemsToActivate", 2);
            l.onNoItemsToActivate.AddListener(() => none++);
        });
        Host.Frame();
        Assert.Equal(2, items.Count(i => i.activeSelf));
        // The next call activates the last item, and excludedItemIDs then holds all three IDs.
        list.ActivateRandomItems();
        Assert.True(items.All(i => i.activeSelf));
        Assert.Equal(new[] { 1, 2, 3 }, list.excludedItemIDs.OrderBy(i => i));
        Assert.Equal(0, none);
        // With nothing left, onNoItemsToActivate fires once.
        list.ActivateRandomItems();
        Assert.Equal(1, none);
    }

    [Fact]
    public void FriendCardSystem()
    {
        GameObject a1 = Inactive("A1"), b2 = Inactive("B2"), c1 = Inactive("C1");
        int maxed = 0;
        FriendCardSystem cards = Scene.Make<FriendCardSystem>("Cards", f =>
        {
            // A and B are in the party and C is not. Each call activates one party member's item
            // for their current level: A1 for A at level 1 and B2 for B at level 2.
            f.FriendA = new Friend { currentLevel = 1, isInParty = true, level1Item = a1, level2Item = Inactive("A2") };
            f.FriendB = new Friend { currentLevel = 2, isInParty = true, level1Item = Inactive("B1"), level2Item = b2 };
            f.FriendC = new Friend { currentLevel = 1, isInParty = false, level1Item = c1 };
            f.onAllPartyMembersMaxLevel.AddListener(() => maxed++);
        });
        Host.Frame();
        cards.ActivateRandomChoice();
        // Exactly one of the two appeared after the first call.
        Assert.True(a1.activeSelf ^ b2.activeSelf);
        cards.ActivateRandomChoice();
        Assert.True(a1.activeSelf && b2.activeSelf && !c1.activeSelf);
        Assert.Equal(0, maxed);
        cards.ActivateRandomChoice(); // nothing left, but no member is at max level
        Assert.Equal(0, maxed);
        // With both party members at level 3, the call fires the max-level event.
        cards.FriendA.currentLevel = cards.FriendB.currentLevel = 3;
        cards.ActivateRandomChoice();
        Assert.Equal(1, maxed);
    }

    [Fact]
    public void MaxHpLvManager()
    {
        MaxHpLvManager hp = Scene.Make<MaxHpLvManager>("Hp", m =>
        {
            // maxHpLevels runs 100, 120 … 280, so level 3 has a max of 160, and current HP goes
            // from 80 to 140.
            Host.Set(m, "maxHpLevels", Enumerable.Range(0, 10).Select(i => 100 + 20 * i).ToList());
            m.currentHp = 80;
        });
        hp.LevelChange(3);
        Assert.Equal((140, 160), (hp.GetCurrentHp(), hp.GetMaxHp()));
        // Dropping to level 1 sets the max to 120 and caps current HP at 120.
        hp.LevelChange(1);
        Assert.Equal((120, 120), (hp.GetCurrentHp(), hp.GetMaxHp()));
        // Level 10 is past the last index 9, so the level stays 1.
        hp.LevelChange(10);
        Assert.Equal(1, hp.currentLevel);
    }

    [Fact]
    public void MpManager()
    {
        MpManager mp = Gauge(150f);
        int[] fired = new int[5];
        UnityEvent[] events = { mp.AnimationEvent, mp.AnimationEvent2, mp.AnimationEvent3, mp.AnimationEvent4, mp.AnimationEvent5 };
        for (int i = 0; i < 5; i++) { int k = i; events[i].AddListener(() => fired[k]++); }
        // "3" invokes AnimationEvent3, "x" matches nothing and logs the only warning, and Event1
        // invokes AnimationEvent.
        mp.InvokeEventBasedOnCondition("3");
        mp.InvokeEventBasedOnCondition("x");
        mp.Event1();
        Assert.Equal(new[] { 1, 0, 1, 0, 0 }, fired);
        Assert.Equal(new[] { "Warning: No matching condition found. No event invoked." }, Host.Logs);
        // CorrectAmount clamps Mp into 0..maxMp: 150 becomes 100 and -5 becomes 0.
        mp.CorrectAmount();
        Assert.Equal(100f, mp.Mp);
        mp.Mp = -5f;
        mp.CorrectAmount();
        Assert.Equal(0f, mp.Mp);
    }

    [Fact]
    public void MpAttack()
    {
        MpManager gauge = Gauge(10f);
        int shots = 0, failed = 0, ok = 0;
        MpAttack attack = Scene.Make<MpAttack>("Attack", a =>
        {
            a.consumptionMP = 5f;
            a.ShotEvent.AddListener(() => shots++);
            a.FailedEvent.AddListener(() => failed++);
            a.SuccessEvent.AddListener(() => ok++);
        });
        Host.Frame();
        // With 10 MP and a cost of 5, CheckMP succeeds, then two consumptions shoot and empty the
        // gauge.
        attack.CheckMP();
        attack.MPconsumption();
        attack.MPconsumption();
        Assert.Equal((0f, 2, 0, 1), (gauge.Mp, shots, failed, ok));
        // At 0 MP the consumption fails and CheckMP fails too, so failed reaches 2.
        attack.MPconsumption();
        attack.CheckMP();
        Assert.Equal((0f, 2, 2, 1), (gauge.Mp, shots, failed, ok));
    }

    [Fact]
    public void MpGain()
    {
        MpManager gauge = Gauge(30f);
        int ok = 0, failed = 0, manager = 0;
        gauge.AnimationEvent.AddListener(() => manager++);
        MpGain gain = Scene.Make<MpGain>("Gain", g =>
        {
            g.GainMP = 20f;
            g.SuccessEvent.AddListener(() => ok++);
            g.FailedEvent.AddListener(() => failed++);
        });
        Host.Frame();
        // 30 + 20 gives 50.
        gain.MPup();
        Assert.Equal(50f, gauge.Mp);
        // 50 - 60 is -10, so the call fails and MP stays at 50.
        gain.GainMP = -60f;
        gain.MPup();
        Assert.Equal((50f, 1, 1), (gauge.Mp, ok, failed));
        gauge.Mp = 30f;
        // MPHalfup adds half of maxMp: 30 becomes 80, then 80 is capped at 100.
        gain.MPHalfup();
        Assert.Equal(80f, gauge.Mp);
        gain.MPHalfup();
        Assert.Equal(100f, gauge.Mp);
        gauge.Mp = 10f;
        // MPMaxup fills the gauge to maxMp, 100.
        gain.MPMaxup();
        Assert.Equal(100f, gauge.Mp);
        // MPamount applies GainMP of -60 without failing: 100 - 60 gives 40.
        gain.MPamount();
        Assert.Equal(40f, gauge.Mp);
        // Event invokes the gauge's AnimationEvent.
        gain.Event();
        Assert.Equal(1, manager);
    }

    [Fact]
    public void Shop()
    {
        ParamatorA wallet = ScriptableObject.CreateInstance<ParamatorA>();
        wallet.Money = 100;
        wallet.DungeonMoney = 5;
        int ok = 0, failed = 0;
        Shop shop = Scene.Make<Shop>("Shop", s =>
        {
            s.paramatorA = wallet;
            s.onSuccessfulPurchase.AddListener(() => ok++);
            s.onFailedPurchase.AddListener(() => failed++);
        });
        // Money 100: exchanging 100 succeeds and leaves 0, then 1 fails. DungeonMoney 5: 3
        // succeeds and leaves 2, then the second 3 fails.
        shop.ExchangeMoney(100);
        shop.ExchangeMoney(1);
        shop.ExchangeDungeonMoney(3);
        shop.ExchangeDungeonMoney(3);
        Assert.Equal((0, 2, 2, 2), (wallet.Money, wallet.DungeonMoney, ok, failed));
    }

    [Fact]
    public void PauseScript3()
    {
        GameObject button = Inactive("ReStart"), panel = Inactive("Items");
        PauseScript3 pause = Scene.Make<PauseScript3>("Pause", p => { Host.Set(p, "reStartButton", button); Host.Set(p, "itemPanel", panel); });
        // After StopGame, a 1 s run leaves Time.time at 0 and both objects shown.
        pause.StopGame();
        Host.Run(1f);
        Assert.Equal(0f, Time.time);
        Assert.True(button.activeSelf && panel.activeSelf);
        // ReStartGame lets time run again and hides both objects.
        pause.ReStartGame();
        Host.Run(1f);
        Assert.Equal(1f, Time.time, 3);
        Assert.False(button.activeSelf || panel.activeSelf);
    }

    [Fact]
    public void ParamatorA()
    {
        ParamatorA a = ScriptableObject.CreateInstance<ParamatorA>();
        Assert.Equal((1000, 1000, -1), (a.Hp, a.MaxHp, a.storyProgress));
    }

    [Fact]
    public void ParamatorB()
    {
        ParamatorB b = ScriptableObject.CreateInstance<ParamatorB>();
        IEnumerable<string> names = Enum.GetNames(typeof(ParamatorB.ParameterTypeB)).Concat(Enum.GetNames(typeof(ParamatorB.ParameterTypeOther)));
        // Every enum name is also a field name on ParamatorB. All of them default to 1 except
        // DefenseLv at 0.
        Assert.All(names, n => Assert.Equal(n == "DefenseLv" ? 0 : 1, (int)typeof(ParamatorB).GetField(n).GetValue(b)));
        Assert.Equal((0, 0, 1), (b.Unlock_DefenseLv, b.Start_DefenseLv, b.Start_DushLv));
    }

    [Fact]
    public void ParamatorBManager()
    {
        ParamatorB b = ScriptableObject.CreateInstance<ParamatorB>();
        ParamatorBManager m = Scene.Make<ParamatorBManager>("Manager", x =>
        {
            x.paramatorB = b;
            x.parameterType = global::ParamatorB.ParameterTypeB.AttackPowerLv;
            x.ParameterTypeOther = global::ParamatorB.ParameterTypeOther.FriendSkillLvA;
        });
        // Starting at 1, an increase of 3 gives 4.
        m.AdjustParameter(3);
        Assert.Equal(4, b.AttackPowerLv);
        // +100 stops at 10, and -5 on the other type leaves it at 1.
        m.AdjustParameter(100);
        m.ChangeParameterOther(-5);
        Assert.Equal((10, 1), (b.AttackPowerLv, b.FriendSkillLvA));
        // The random pick never returns the current type.
        m.SetRandomParameterExcludingCurrent();
        Assert.NotEqual(global::ParamatorB.ParameterTypeB.AttackPowerLv, m.parameterType);
    }

    [Fact]
    public void Shapes2DPrefs() => Assert.Equal(100f, ScriptableObject.CreateInstance<Shapes2DPrefs>().pixelsPerUnit);

    [Fact]
    public void EnemyStats()
    {
        EnemyStats s = ScriptableObject.CreateInstance<EnemyStats>();
        Assert.Equal(("E_Red", 1f, 100), (s.StageType, s.HPMult, s.StageRewardMoney));
    }

    [Fact]
    public void EnemyStatsModifier()
    {
        EnemyStats stats = ScriptableObject.CreateInstance<EnemyStats>();
        EnemyStatsModifier m = Scene.Make<EnemyStatsModifier>("Modifier", x => x.enemyStats = stats);
        // SaveStage stores the enum member's name as text, and SetStageType takes any string.
        m.SaveStage(global::EnemyStatsModifier.StageType.E_Blue);
        Assert.Equal("E_Blue", stats.StageType);
        m.SetStageType("Shop");
        Assert.Equal("Shop", stats.StageType);
    }

    [Fact]
    public void TagSearchExGroupVer()
    {
        List<AnimationEventEx> tagged = new List<AnimationEventEx>();
        int[] fired = new int[2];
        for (int i = 0; i < 2; i++)
        {
            int k = i;
            tagged.Add(Scene.Make<AnimationEventEx>("Rec" + i, r =>
            {
                r.tag = "Enemy";
                r.AnimationEvent.AddListener(() => fired[k]++);
                r.AnimationEvent4.AddListener(() => fired[k] += 10);
            }));
        }
        AnimationEventEx untagged = Scene.Make<AnimationEventEx>("Other");
        Scene.Object("Bare", Vector3.zero, "Enemy");
        // Only AnimationEventEx objects tagged Enemy receive the calls. The untagged one and the
        // bare tagged object without the component are left alone.
        TagSearchExGroupVer relay = Scene.Make<TagSearchExGroupVer>("Relay", t => Host.Set(t, "_tagName", "Enemy"));
        relay.TriggerEvent1();
        relay.TriggerEventBasedOnCondition("4");
        relay.SetFloatNumber(1.5f);
        relay.SetIntNumber(7);
        relay.SetStringNumber("seven");
        relay.SetBoolNumber(true);
        // Each tagged receiver gets 1 from AnimationEvent and 10 from AnimationEvent4, giving 11.
        Assert.All(tagged, r => Assert.Equal((1.5f, 7, "seven", true), (r.floatNumber, r.intNumber, r.stringNumber, r.boolNumber)));
        Assert.Equal(new[] { 11, 11 }, fired);
        Assert.Equal((0f, 0, "", false), (untagged.floatNumber, untagged.intNumber, untagged.stringNumber, untagged.boolNumber));
        // The one unmatched call logs two warnings, one for each tagged receiver.
        relay.TriggerEventBasedOnCondition("9");
        Assert.Equal(2, Host.Logs.Count(l => l == "Warning: No matching condition found. No event invoked."));
    }
}
