/*
 * Checks the slot-based parameter save managers and the JSON save/load managers by writing values,
 * reading them back and looking for JSON fragments in the files under
 * Application.persistentDataPath. The constructor calls Host.Reset before each test. The aliases
 * reach the managers' nested enums, because inside a test method named after a manager class the
 * bare class name resolves to the method.
 */
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;
using BoolSave = ParameterSaveManagerBool;
using FloatSave = ParameterSaveManagerFloat;
using IntSave = ParameterSaveManagerInt;
using StringSave = ParameterSaveManagerString;

[Collection("Host")]
public class SaveTests
{
    public SaveTests() { Host.Reset(); }

    static string Saved(string file)
    {
        return File.ReadAllText(Path.Combine(Application.persistentDataPath, file));
    }

    [Fact]
    public void ParameterSaveManagerBool()
    {
        // The two managers use different slots. Slot 2's toggle creates SaveData2.es3 and leaves
        // slot 1 false.
        var slot2 = Scene.Make<ParameterSaveManagerBool>("Save", m => m.SlotID = 2);
        var slot1 = Scene.Make<ParameterSaveManagerBool>("Save", m => m.SlotID = 1);
        var id = BoolSave.characterID.ID3;
        var lv = BoolSave.ParameterType.MaxHpLv;

        slot2.ToggleBoolParameter(id, lv);
        Assert.True(slot2.GetBoolParameter(id, lv));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "SaveData2.es3")));
        Assert.False(slot1.GetBoolParameter(id, lv));
        // A second toggle flips the flag back to false.
        slot2.ToggleBoolParameter(id, lv);
        Assert.False(slot2.GetBoolParameter(id, lv));
    }

    [Fact]
    public void ParameterSaveManagerFloat()
    {
        var manager = Scene.Make<ParameterSaveManagerFloat>("Save", m => m.SlotID = 3);
        var id = FloatSave.characterID.ID1;

        // LoadFloat returns the saved 4.5, and for the never-saved MaxHp it returns the supplied
        // default 2.
        manager.SaveFloat(id, FloatSave.ParameterFloatType.MoveSpeed, 4.5f);
        Assert.Equal(4.5f, manager.LoadFloat(id, FloatSave.ParameterFloatType.MoveSpeed));
        Assert.Equal(2f, manager.LoadFloat(id, FloatSave.ParameterFloatType.MaxHp, 2f));
    }

    [Fact]
    public void ParameterSaveManagerInt()
    {
        var manager = Scene.Make<ParameterSaveManagerInt>("Save", m => m.SlotID = 4);
        var id = IntSave.characterID.ID2;
        var money = IntSave.ParameterType.Money;

        // One increment leaves Money at 2, and adding -5 gives -3. It is stored under the key
        // ID2_Money in SaveData4.es3.
        manager.IncrementAdd1Parameter(money, id);
        Assert.Equal(2, manager.GetParameter(money, id));
        manager.IncrementParameterByAmount(money, -5, id);
        Assert.Equal(-3, manager.LoadInt(id, money));
        Assert.Contains("\"ID2_Money\":-3", Saved("SaveData4.es3"));
    }

    [Fact]
    public void ParameterSaveManagerString()
    {
        var manager = Scene.Make<ParameterSaveManagerString>("Save");
        var id = StringSave.characterID.ID1;

        // SaveStage stores the enum value's name. LoadString gives an empty string for the unsaved
        // ADVname.
        manager.SaveStage(id, StringSave.ParameterStringType.StageType, StringSave.StageType.E_Blue);
        Assert.Equal("E_Blue", manager.LoadStage(id, StringSave.ParameterStringType.StageType));
        Assert.Equal("", manager.LoadString(id, StringSave.ParameterStringType.ADVname));
    }

    [Fact]
    public void paramatorASaveLoadManager()
    {
        var data = ScriptableObject.CreateInstance<ParamatorA>();
        var manager = Scene.Make<paramatorASaveLoadManager>("Save", m => m.paramatorA = data);
        int notFound = 0;
        manager.onSaveDataNotFound.AddListener(() => notFound++);

        // Loading before any save fires onSaveDataNotFound once. After SaveToJson writes Hp 1000,
        // loading restores 1000 over the 5 without firing the event again.
        manager.LoadFromJson();
        Assert.Equal(1, notFound);
        manager.SaveToJson();
        Assert.Contains("\"Hp\":1000", Saved("paramatorA.json"));
        data.Hp = 5;
        manager.LoadFromJson();
        Assert.Equal(1000, data.Hp);
        Assert.Equal(1, notFound);
    }

    [Fact]
    public void paramatorBSaveLoadManager()
    {
        var data = ScriptableObject.CreateInstance<ParamatorB>();
        data.FireRateLv = 6;
        var manager = Scene.Make<paramatorBSaveLoadManager>("Save", m => m.paramatorB = data);

        manager.SaveToJson();
        data.FireRateLv = 1;
        data.DefenseLv = 9;
        // Loading overwrites every field, so DefenseLv goes back to the saved 0 rather than
        // keeping 9.
        manager.LoadFromJson();
        Assert.Equal(6, data.FireRateLv);
        Assert.Equal(0, data.DefenseLv);
    }

    [Fact]
    public void Paramatormodifier()
    {
        var modifierA = Scene.Make<ParamatorAmodifier>("Save", m => m.paramatorA = ScriptableObject.CreateInstance<ParamatorA>());
        var modifierB = Scene.Make<Paramatormodifier>("Save", m => m.paramatorB = ScriptableObject.CreateInstance<ParamatorB>());
        var saved = modifierB.paramatorB;
        modifierA.paramatorA.Money = 123;
        modifierA.SaveData();
        saved.AttackPowerLv = 7;

        modifierB.SaveData();
        // LoadData replaces paramatorB with a new object that carries the saved values, instead of
        // filling in the old one.
        modifierB.LoadData();
        Assert.NotSame(saved, modifierB.paramatorB);
        Assert.Equal(7, modifierB.paramatorB.AttackPowerLv);
        // ParamatorB keeps its own file, so ParamatorA's save is still there.
        modifierA.LoadData();
        Assert.Equal(123, modifierA.paramatorA.Money);
    }

    [Fact]
    public void ParamatorAmodifier()
    {
        var modifier = Scene.Make<ParamatorAmodifier>("Save", m => m.paramatorA = ScriptableObject.CreateInstance<ParamatorA>());
        modifier.paramatorA.Money = 123;
        modifier.paramatorA.Value = ParamatorA.ParameterTypeB.Money;

        modifier.SaveData();
        // Value is saved as its enum number, 4 for Money, in paramatorA_data.json.
        Assert.Contains("\"Value\":4", Saved("paramatorA_data.json"));
        modifier.LoadData();
        Assert.Equal(123, modifier.paramatorA.Money);
        Assert.Equal(ParamatorA.ParameterTypeB.Money, modifier.paramatorA.Value);
    }

    [Fact]
    public void EnemyStatsSaveLoadManager()
    {
        var stats = ScriptableObject.CreateInstance<EnemyStats>();
        stats.HPMult = 2f;
        var manager = Scene.Make<EnemyStatsSaveLoadManager>("Save", m => m.enemyStats = stats);

        manager.SaveToJson();
        // HPMult is written as 2.0, and loading restores it over the 5.
        Assert.Contains("\"HPMult\":2.0", Saved("enemyStats.json"));
        stats.HPMult = 5f;
        manager.LoadFromJson();
        Assert.Equal(2f, stats.HPMult);
    }
}
