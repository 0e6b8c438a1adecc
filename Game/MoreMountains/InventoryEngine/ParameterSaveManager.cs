/*
 * Stores player progress with Easy Save 3, splitting it between per-slot files and the ES3 default
 * file. Save(int) records the active scene, the dungeon floor, the inventory (through
 * InventrySaveEvent listeners) and HP/MP/money. Load(int) restores HP/MP/money, the floor and the
 * saved scene name, but leaves the inventory to a separate InventryLoad call. Scenario, weapon,
 * dash, equipment and shop levels, boss flags and scene names live only in the default file. They
 * follow a Set/Check/Reset/Add1 pattern in which Check reloads the field with a fallback. SlotID
 * is shared state: every slot-file name is built from it at call time, and the money helpers force
 * it to 1.
 */
using MoreMountains.Feedbacks;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace MoreMountains.InventoryEngine
{
    /// <summary>
    /// Inventory persistence is delegated entirely to listeners wired to the three UnityEvents, and
    /// this class only invokes them.
    /// </summary>
    public class ParameterSaveManager : MonoBehaviour
    {

        private GameObject Player;
        public InventoryItem[] MainInventry;
        public InventoryItem[] WeaponInventry;
        public UnityEvent InventrySaveEvent;
        public UnityEvent InventryLoadEvent;
        public UnityEvent InventryResetEvent;
        /// <summary>
        /// Mirrors the global "SaveSlotNumber" key, which falls back to 1.
        /// </summary>
        public int SlotIDNumber = 1;
        /// <summary>
        /// Stored in the default file, so it is shared by all slots, even though Save(int) writes
        /// it alongside slot data.
        /// </summary>
        public int DungeonHierarchy = 1;
        /// <summary>
        /// Starts at 5, but DungeonHierarchyMaxLimitCheck sets it to 3 when the key is absent, and
        /// DungeonHierarchyMaxLimitSet never updates it.
        /// </summary>
        public int DungeonHierarchyMaxLimit = 5;

        //レーベル用
        public int WeaponLevel = 1;
        public int DushLevel = 1;

        public int SlotID { get; set; }
        
        public bool LoadingSaveDatabool;

        #region
        [SerializeField]
        private string autoSaveName = "AutoSave";
        [SerializeField]
        private string saveName = "SaveData";
        #endregion
        /// <summary>
        /// Computed on each access, for example SlotID 20 gives "SaveData20.es3", so reassigning
        /// SlotID redirects every later slot access.
        /// </summary>
        public string SaveFileName { get { return saveName + SlotID.ToString() + ".es3"; } }
        public string AutoSaveFileName { get { return autoSaveName + ".es3"; } }

        /// <summary>
        /// Set to true by FirstSave on every Save(int), mirroring the global "FirstSave" key.
        /// </summary>
        public bool Firstsave;

        /// <summary>
        /// シーンごとにセーブして読めるように
        /// </summary>
        public string SaveScene;
        public string SelectSTAGE;
        public string NextAdvSceneName;

        //セーブするもの
        public int PlayerHealth;
        /// <summary>
        /// These values are written as they stand by SaveHpMpMoney, so callers must assign them
        /// before Save(int). LoadHpMpMoney refills them on load.
        /// </summary>
        public int PlayerMaxHealth;
        public int PlayerMP;
        public int PlayerMaxMP;
        public int PlayerMoney;
        public int DungeonPlayerMoney;

        /// <summary>
        /// BOSSのイベントの際に１
        /// </summary>
        public int BOSSBatlle;
        /// <summary>
        /// Mirrors the global "BossTalkEvent" key through BossTalkEventSet and BossTalkEventCheck.
        /// </summary>
        public bool BossTalkEvent;

        //シナリオ
        public int SinarioLevel;
        public int TrueSinarioLevel;
        public bool EpSkip;

        /// <summary>
        /// Kept under the key "EqLevel". EqLevelCheck falls back to 0 when the key is absent, while
        /// EqLevelReset writes 1.
        /// </summary>
        public int EqPiasuLevel;
        public bool EqBote;
        public bool EqHuku;
        public bool EqKuroTikubi;
        public bool Eqtaitu;
        public bool EqBotePiasuGold;
        public bool BotePiasuRainbow;
        public bool EqInmon;
        public bool EqSoon;
        public bool EqWing;
        public bool EqDecaTintin;


        //ショップのパラメーター
        public int ShopHpMpLevel;
        /// <summary>
        /// Like ShopHpMpLevel and ShopDushLevel, this level reads as 1 when its key is absent.
        /// </summary>
        public int ShopWpLevel;
        public int ShopDushLevel;

        #region
        // Start is called before the first frame update
        void Start()
        {

        }
        public void LoadingTrue()
        {
            ES3.Save("LoadingCheck", true);
        }
        public void LoadingFalse()
        {
            ES3.Save("LoadingCheck", false);
        }
        public void Loadingloading()
        {
            // No default is given, so "LoadingCheck" must have been written by LoadingTrue or
            // LoadingFalse first, or ES3 raises an error.
            LoadingSaveDatabool = ES3.Load<bool>("LoadingCheck");
        }
        /// <summary>
        /// セーブ情報を保存する
        /// </summary>
        public void Save()
        {
            // Repeats the full slot save for whatever SlotID currently holds.
            Save(SlotID);
        }


        /// <summary>
        /// どのスロットがあるかチェック用で最後のセーブスロットの場所を知る
        /// </summary>
        public void SlotNumberSave(int slotID)
        {

            SlotIDNumber = slotID;

            // Written to the default file, so every slot sees the same last-slot number.
            ES3.Save<int>("SaveSlotNumber", slotID);
        }
        /// <summary>
        /// 一番初めはスロット番号１になる
        /// </summary>
        public int SlotNumberCheck()
        {
            SlotIDNumber = ES3.Load<int>("SaveSlotNumber", 1);

            return (SlotIDNumber);
        }
        public void Save(int slotID)
        {
            // Must be set first, because every SaveFileName use below is built from SlotID.
            SlotID = slotID;
            // Marks in the default file that at least one save has happened.
            FirstSave();

            SaveScene = SceneManager.GetActiveScene().name;
            // The scene name goes into the slot file, while the floor on the next line goes into
            // the default file.
            ES3.Save("SavedSceneName" , SaveScene, SaveFileName);
            ES3.Save("DungeonHierarchy", DungeonHierarchy);

            // The listeners decide what inventory data is written and where, and with none
            // attached nothing is saved for the inventory.
            InventrySave();

            SaveHpMpMoney(SlotID);
        }

        public void Load()
        {

            // Uses the current SlotID, which is 0 until it is assigned, giving "SaveData0.es3".
            Load(SlotID);
        }
        /// <summary>
        /// スロットナンバーの２０で呼ぶ
        /// </summary>
        /// <param name="slotID"></param>
        public void Load(int slotID)
        {
            SlotID = slotID;

            // Missing slot keys fall back to 100 HP and MP and to 0 money.
            LoadHpMpMoney(SlotID);
            // Has no fallback, so the global "DungeonHierarchy" key must already have been written
            // by Save(int), DungeonHierarchyReset or another floor setter.
            DungeonHierarchyLoad();
            // A slot with no recorded scene yields the default name "RL0-0movie".
            SaveScene = ES3.Load<string>("SavedSceneName", SaveFileName,"RL0-0movie");
        }
        public void ParamaterCheck()
        {

        }
        public void ResetDefolltd(int slotID)
        {
            // Selects the slot file for the resets below that use SaveFileName. The floor and
            // scenario resets still act on the shared default file.
            SlotID = slotID;

            DungeonHierarchyReset();

            ResetHpMpMoney(slotID);

            InventryReset();
            // Clears only these two weapon keys in the slot file, leaving other keys there
            // unchanged.
            ES3.Save("Bazooka", false, SaveFileName);
            ES3.Save("Launcher", false, SaveFileName);
            SinarioLevelReset();
        }

        /// <summary>
        /// 直接セーブ用に
        /// </summary>
        /// <param name="Number"></param>
        #region
        public void DungeonHierarchySet(int Number)
        {
            DungeonHierarchy = Number;
            ES3.Save("DungeonHierarchy", DungeonHierarchy);
        }
        public void DungeonHierarchy1Up()
        {
            // No bound is applied here, so a floor of 5 becomes 6 even when
            // DungeonHierarchyMaxLimit is 5.
            DungeonHierarchy = DungeonHierarchy + 1;
            ES3.Save("DungeonHierarchy", DungeonHierarchy);
        }
        public void DungeonHierarchyUp(int GainNumber)
        {
            DungeonHierarchy = DungeonHierarchy + GainNumber;
            ES3.Save("DungeonHierarchy", DungeonHierarchy);
        }
        public void DungeonHierarchyMaxLimitSet(int MaxLimit)
        {
            // Writes only the key, and the field picks up the new limit on the next
            // DungeonHierarchyMaxLimitCheck.
            ES3.Save("DungeonHierarchyMaxLimit", MaxLimit);
        }
        public int DungeonHierarchyMaxLimitCheck()
        {
            DungeonHierarchyMaxLimit = ES3.Load<int>("DungeonHierarchyMaxLimit", 3);
            return DungeonHierarchyMaxLimit;
        }

        /// <summary>
        /// 階層を初期位置にする
        /// </summary>
        public void DungeonHierarchyReset()
        {
            DungeonHierarchy = 1;
            ES3.Save("DungeonHierarchy", DungeonHierarchy);
        }

        /// <summary>
        /// 階層を調べる
        /// </summary>
        /// <returns>階層をかえす</returns>
        public int DungeonHierarchyCheck()
        {
            // Falls back to 1 when the key is missing, unlike DungeonHierarchyLoad.
            DungeonHierarchy = ES3.Load<int>("DungeonHierarchy", 1);
            return DungeonHierarchy;
        }
        public void DungeonHierarchyLoad()
        {
            DungeonHierarchy = ES3.Load<int>("DungeonHierarchy");
            
        }
        #endregion

        public void SerectStage(string SerectStageName)
        {
            SelectSTAGE = SerectStageName;
            // The key is spelled "SerectStageName", and SerectStageCheck reads that same spelling.
            ES3.Save("SerectStageName", SelectSTAGE);

        }
        public string SerectStageCheck() 
        {
            // Returns the string "1" when no stage has been stored.
            SelectSTAGE = ES3.Load<string>("SerectStageName", defaultValue: "1");

            return SelectSTAGE;
        }
        public void NextAdvSceneNameSet(string nextAdvSceneName)
        {
            NextAdvSceneName = nextAdvSceneName;
            ES3.Save("NextAdvSceneName", NextAdvSceneName);
        }
        public string NextAdvSceneNameCheck()
        {
            NextAdvSceneName = ES3.Load<string>("NextAdvSceneName", defaultValue: "1");

            return NextAdvSceneName;
        }
        public void SinarioLevelset(int newLevel)
        {
            // Only raises the stored level, treating an absent key as 0. With 3 stored, 2 is
            // ignored and 5 is written. The SinarioLevel field is not updated, so call
            // SinarioLevelCheck afterwards.
            if(ES3.Load<int>("SinarioLevel", 0) <= newLevel)
            {
                ES3.Save("SinarioLevel", newLevel);
            }
            
        }
        public int SinarioLevelCheck()
        {
            SinarioLevel = ES3.Load<int>("SinarioLevel",0);
            return SinarioLevel;
        }
        public void SinarioLevelReset()
        {
            ES3.Save("SinarioLevel", 0);
        }
        public void InventrySave()
        {
            InventrySaveEvent.Invoke();
        }
        public void InventryLoad()
        {
            // Load(int) does not call this, so inventory restoring must be triggered separately.
            InventryLoadEvent.Invoke();
        }
        public void InventryReset()
        {
            InventryResetEvent.Invoke();
        }
        public void SaveMoney(int Money)
        {
            // Forces slot 1, so money always lands in "SaveData1.es3". Later Save() or Load()
            // calls also target slot 1 unless SlotID is reassigned.
            SlotID = 1;
            PlayerMoney = Money;
            ES3.Save("Money", PlayerMoney, SaveFileName);
        }
        public int LoadMoney()
        {
            SlotID = 1;
            PlayerMoney = ES3.Load<int>("Money", SaveFileName, 0);
            return PlayerMoney;
        }

        public void SaveMoneyDungeon(int dMoney)
        {
            // Forces slot 1 in the same way as SaveMoney, so dungeon money is also always kept in
            // "SaveData1.es3".
            SlotID = 1;
            DungeonPlayerMoney = dMoney;
            ES3.Save("DungeonMoney", DungeonPlayerMoney, SaveFileName);
        }
        public int LoadMoneyDungeon()
        {
            SlotID = 1;
            DungeonPlayerMoney = ES3.Load<int>("DungeonMoney", SaveFileName, 0);
            return DungeonPlayerMoney;
        }

        //Hp Mp Monryを特定のスロットで保
        public void SaveHpMpMoney(int slotID)
        {
            // Writes the fields exactly as they are, without rereading them, so they must already
            // hold the values to keep.
            SlotID = slotID;
            ES3.Save("Hp", PlayerHealth, SaveFileName);
            ES3.Save("Mp", PlayerMP, SaveFileName);
            ES3.Save("Money", PlayerMoney, SaveFileName);

            ES3.Save("MaxHp", PlayerMaxHealth, SaveFileName);
            ES3.Save("MaxMp", PlayerMaxMP, SaveFileName);
            ES3.Save("DungeonMoney", DungeonPlayerMoney, SaveFileName);
        }
        //Hp Mp Monryを特定のスロットで読み込        
        public void LoadHpMpMoney(int slotID)
        {
            SlotID = slotID;
            // Every key has a fallback (100 for HP, MP and their maxima, 0 for both money values),
            // so an empty slot loads as a fresh character.
            PlayerHealth = ES3.Load<int>("Hp", SaveFileName,100);
            PlayerMP = ES3.Load<int>("Mp", SaveFileName, 100);
            PlayerMoney = ES3.Load<int>("Money", SaveFileName,0);

            PlayerMaxMP = ES3.Load<int>("MaxMp", SaveFileName, 100);
            PlayerMaxHealth = ES3.Load<int>("MaxHp", SaveFileName, 100);
            DungeonPlayerMoney = ES3.Load<int>("DungeonMoney", SaveFileName, 0);
        }

        //Hp Mp Monryを特定のスロットで保
        public void ResetHpMpMoney(int slotID)
        {
            SlotID = slotID;
            // Writes fixed starting values without touching the fields, which keep their old
            // numbers until LoadHpMpMoney runs.
            ES3.Save("Hp", 100, SaveFileName);
            ES3.Save("Mp", 100, SaveFileName);
            ES3.Save("Money", 0, SaveFileName);

            ES3.Save("MaxHp", 100, SaveFileName);
            ES3.Save("MaxMp", 100, SaveFileName);
            ES3.Save("DungeonMoney", 0, SaveFileName);
        }

        public void ResetHpMp(int slotID)
        {
            // Matches ResetHpMpMoney but leaves both money keys untouched.
            SlotID = slotID;
            ES3.Save("Hp", 100, SaveFileName);
            ES3.Save("Mp", 100, SaveFileName);


            ES3.Save("MaxHp", 100, SaveFileName);
            ES3.Save("MaxMp", 100, SaveFileName);

        }

        public void FirstSave()
        {
            // Stored globally rather than per slot, so it records a save in any slot.
            ES3.Save("FirstSave" , true);

            Firstsave = true;
        }
        public void FirstSaveResrt()
        {
            ES3.Save("FirstSave", false);
            Firstsave = false;
        }
        public void FirstSaveCheck()
        {
            Firstsave = ES3.Load<bool>("FirstSave", false);
     
        }


        public void BossFlagOn()
        {
            BOSSBatlle = 1;
            ES3.Save("BOSSBatlle", 1);
        }
        public void BossFlagOff()
        {
            BOSSBatlle = 0;
            ES3.Save("BOSSBatlle", 0);
        }
        public void BossFlagCheck()
        {

            // Reads 0 when the key was never written, which is the same as BossFlagOff.
            BOSSBatlle = ES3.Load<int>("BOSSBatlle", 0);
        }

        public void WeaponLevelSet(int setWeaponLevel)
        {
            WeaponLevel = setWeaponLevel;
            ES3.Save("WeaponLevel" ,setWeaponLevel);

        }
        public void WeaponLevelReset()
        {
            // Writes 1 without updating the WeaponLevel field, unlike WeaponLevelSet.
            ES3.Save("WeaponLevel", 1);
        }
        public int WeaponLevelCheck()
        {
            WeaponLevel = ES3.Load<int>("WeaponLevel" ,1);

            return WeaponLevel;
        }
        public void WeaponLevelAdd1()
        {
            // Reads the stored level before adding, ignoring the field: a stored 2 becomes 3, and
            // an absent key becomes 2.
            WeaponLevel = WeaponLevelCheck() + 1;
            ES3.Save("WeaponLevel", WeaponLevel);
        }
        public void DushLevelSet(int setDushLevel)
        {
            DushLevel = setDushLevel;
            ES3.Save("DushLevel", setDushLevel);

        }
        public void DushLevelReset()
        {
            // Writes 1 without updating the DushLevel field.
            ES3.Save("DushLevel", 1);

        }
        public int DushLevelCheck()
        {
            DushLevel = ES3.Load<int>("DushLevel", 1);
            return DushLevel;
        }
        public void DushLevelAdd1()
        {
            // Counts up from the stored value rather than the field, so an absent key yields 2.
            DushLevel = DushLevelCheck() + 1;
            ES3.Save("DushLevel", DushLevel);
        }

        public void EqLevelReset()
        {
            // Resets to 1, even though EqLevelCheck treats an absent key as 0.
            ES3.Save("EqLevel", 1);
        }

        public void EqLevelAdd1()
        {
            // An absent key gives 0 + 1 = 1, while after EqLevelReset the result is 2.
            EqPiasuLevel = EqLevelCheck() + 1;
            ES3.Save("EqLevel", EqPiasuLevel);
        }
        public int EqLevelCheck()
        {
            EqPiasuLevel = ES3.Load<int>("EqLevel", 0);
             return EqPiasuLevel;
        }
        public void EqLevelSet(int setLevel)
        {
            EqPiasuLevel = setLevel;
            ES3.Save("EqLevel", setLevel);
        }
        public void EpSkipSet(bool Bool)
        {
            // Writes only the key, and the EpSkip field changes on the next EpSkipCheck.
            ES3.Save("EpSkip", Bool);
        }
        public bool EpSkipCheck()
        {
            EpSkip = ES3.Load<bool>("EpSkip", false);

            return EpSkip;
        }
        //ボスのアニメーションイベントが終わっているかどうか
        public void BossTalkEventSet(bool Bool)
        {
            // Persists first and then mirrors the value in the field, so the two stay in step.
            ES3.Save("BossTalkEvent", Bool);
            BossTalkEvent = Bool;
        }
        public bool BossTalkEventCheck()
        {
            BossTalkEvent = ES3.Load<bool>("BossTalkEvent", false);
            return BossTalkEvent;
        }


        /// <summary>
        /// ショップパス
        /// </summary>
        /// <param name="setLevel"></param>
        /// 
        #region
        public void ShopHpMpLevelReset()
        {
            // Writes 1 without updating the ShopHpMpLevel field.
            ES3.Save("ShopHpMpLevel", 1);
        }

        public void ShopHpMpLevelAdd1()
        {
            // Reads the stored level before adding, so a stored 3 becomes 4, and an absent key
            // (read as 1) becomes 2.
            ShopHpMpLevel = ShopHpMpLevelCheck() + 1;
            ES3.Save("ShopHpMpLevel", ShopHpMpLevel);
        }
        public int ShopHpMpLevelCheck()
        {
            ShopHpMpLevel = ES3.Load<int>("ShopHpMpLevel", 1);
            return ShopHpMpLevel;
        }
        public void ShopHpMpLevelSet(int setLevel)
        {
            ShopHpMpLevel = setLevel;
            ES3.Save("ShopHpMpLevel", setLevel);
        }
        public void ShopWpLevelReset()
        {
            ES3.Save("ShopWpLevel", 1);
        }
        public void ShopWpLevelAdd1()
        {
            // Counts up from the stored value in the same way as ShopHpMpLevelAdd1.
            ShopWpLevel = ShopWpLevelCheck() + 1;
            ES3.Save("ShopWpLevel", ShopWpLevel);
        }
        public int ShopWpLevelCheck()
        {
            ShopWpLevel = ES3.Load<int>("ShopWpLevel", 1);
            return ShopWpLevel;
        }
        public void ShopWpLevelSet(int setLevel)
        {
            ShopWpLevel = setLevel;
            ES3.Save("ShopWpLevel", setLevel);
        }
        public void ShopDushLevelReset()
        {
            ES3.Save("ShopDushLevel", 1);
        }
        public void ShopDushLevelAdd1()
        {
            // Counts up from the stored value, so an absent key becomes 2.
            ShopDushLevel = ShopDushLevelCheck() + 1;
            ES3.Save("ShopDushLevel", ShopDushLevel);
        }
        public int ShopDushLevelCheck()
        {
            ShopDushLevel = ES3.Load<int>("ShopDushLevel", 1);
            return ShopDushLevel;
        }
        public void ShopDushLevelSet(int setLevel)
        {
            ShopDushLevel = setLevel;
            ES3.Save("ShopDushLevel", setLevel);
        }
        #endregion
    }
}
#endregion
