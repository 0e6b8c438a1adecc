/*
 * Persists weapon, special-gear and mode flags with Easy Save 3 (ES3), splitting them between a
 * per-slot file and the ES3 default file. Weapon and special-gear flags go to the slot file named
 * by SaveFileName. The map, shop, mode and loading flags go to the default file, so every slot
 * shares them. Per-slot methods first call SlotNumberCheck, which sets SlotID from the globally
 * stored last slot. That slot therefore has to be recorded with SlotNumberSave before they target
 * it. Each Set writes the field and its key, and each Check reloads the field with false as the
 * fallback.
 */
using UnityEngine;

namespace MoreMountains.InventoryEngine
{
    /// <summary>
    /// The public fields only reflect stored data after the matching Check or load method runs,
    /// because Start loads nothing.
    /// </summary>
    public class ParameterSaveItem : MonoBehaviour
    {   
        /// <summary>
        /// Mirrors the global "SaveSlotNumber" key. Its starting value of 1 matches the fallback
        /// that SlotNumberCheck uses when the key is absent.
        /// </summary>
        public int SlotIDNumber = 1;
        /// <summary>
        /// Builds SaveFileName, and the per-slot methods overwrite it from SlotNumberCheck before
        /// every file access.
        /// </summary>
        public int SlotID { get; set; }

        //装備しているのかの武器
        public bool Launcher;
        public bool ClusterBomb;
        public bool Rifle;
        public bool Missile;
        public bool Boomerang;
        public bool BoundBall;
        public bool Bazooka;
        public bool Beam;

        //装備してるかの特殊装備
        public bool DushBom;
        public bool AssistCharaA;

    //バトル前装備数
    #region
    //ボロテープ
    public bool EqBote;
        //持ってるかログ
    public bool EqHuku;
        //持ってるかログ
        public bool EqKuroTikubi;
        //持ってるかログ
        public bool Eqtaitu;
        //持ってるかログ
        public bool EqBotePiasuGold;
        //持ってるかログ
        public bool BotePiasuRainbow;
        //持ってるかログ
        public bool EqInmon;
        //持ってるかログ
        public bool EqSoon;
        //持ってるかログ
        public bool EqWing;
        //持ってるかログ
        public bool EqDecaTintin;

        #endregion

        /// <summary>
        /// マップの全表示
        /// </summary>

        //マップを全表示するかのフラグ
        public bool MapAllSee;
        //ショップで選んだ後のマップフラグ
        public bool ShopMapAllSee;
        #region 武器フラグ


        /// <summary>
        /// Each shop flag is kept in the default file under a key equal to its field name, through
        /// its ShopXSet and ShopXCheck pair.
        /// </summary>
        public bool ShopBazooka;
        public bool ShopMissile;
        public bool ShopBoomerang;
        public bool ShopBoundBall;
        public bool ShopBeam;
        #endregion
        /// <summary>
        /// Persisted under the key "Mosic", so MosicSet and MosicCheck must keep using that exact
        /// string.
        /// </summary>
        public bool MosicMode;
        //ショットボタンでmp自動回復するフラグ
        public bool SuperAutoMp;
        //無敵のフラグ
        public bool MutekiMode;
        //ダンジョン階層を飛ばすフラグ
        public bool SkipDungeonHierachy;

        public int ThisSlotNumber;
        /// <summary>
        /// Filled by Loadingloading from the global "LoadingCheck" key, which LoadingTrue and
        /// LoadingFalse write.
        /// </summary>
        public bool LoadingSaveDatabool;
        //セーブのファイルIDを設定
        #region
        [SerializeField]
        private string autoSaveName = "AutoSave";

        [SerializeField]
        private string saveName = "SaveData";

        /// <summary>
        /// Rebuilt on every read: saveName "SaveData" with SlotID 2 gives "SaveData2.es3", so
        /// changing SlotID redirects all later slot reads and writes.
        /// </summary>
        public string SaveFileName { get { return saveName + SlotID.ToString() + ".es3"; } }
        public string AutoSaveFileName { get { return autoSaveName + ".es3"; } }
        #endregion

        // Start is called before the first frame update
        void Start()
        {

        }

        /// <summary>
        /// Only records the slot in SlotID and writes nothing to disk.
        /// </summary>
        public void Save(int slotID)
        {
            SlotID = slotID;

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
            // No default is passed, so LoadingTrue or LoadingFalse must have written the key
            // beforehand; otherwise ES3 raises an error instead of returning false.
            LoadingSaveDatabool = ES3.Load<bool>("LoadingCheck");
        }
        /// <summary>
        /// セーブ情報を保存する
        /// </summary>
        public void Save()
        {
            // Routes through Save(int) with the current SlotID.
            Save(SlotID);
        }


        /// <summary>
        /// どのスロットがあるかチェック用で最後のセーブスロットの場所を知る
        /// </summary>
        public void SlotNumberSave(int slotID)
        {

            SlotIDNumber = slotID;

            // Stored in the default file rather than a slot file, so all slots read the same
            // last-slot value.
            ES3.Save<int>("SaveSlotNumber", slotID);
        }
        /// <summary>
        /// 一番初めはスロット番号１になる
        /// </summary>
        public int SlotNumberCheck()
        {
            // Returns 1 when no slot has been recorded yet, which also covers the very first run.
            SlotIDNumber = ES3.Load<int>("SaveSlotNumber", 1);

            return (SlotIDNumber);
        }

        /// <summary>
        /// 武器を手に入れたことを記録する
        /// </summary>
        public void HaveWeaponSave(string ID)
        {
            // Binds the write to the last recorded slot: with "SaveSlotNumber" at 3, the key named
            // by ID is set to true in "SaveData3.es3".
            SlotID = SlotNumberCheck();
            ES3.Save(ID, true, SaveFileName); 
        }
        public void HaveWeaponSaveVer2(string ID, bool BOOL)
        {
            // Works like HaveWeaponSave but stores the given value, so it can also clear a flag.
            SlotID = SlotNumberCheck();
            ES3.Save(ID, BOOL, SaveFileName);
        }

        public void HaveWeaponCheck()
        {
            SlotID = SlotNumberCheck();
            // Absent keys read as false, so a slot that never had a weapon saved reports none.
            Rifle = ES3.Load<bool>("Rifle", SaveFileName, false);
            Missile = ES3.Load<bool>("Missile", SaveFileName, false);
            Boomerang = ES3.Load<bool>("Boomerang", SaveFileName, false);
            BoundBall = ES3.Load<bool>("BoundBall", SaveFileName, false);
            Beam = ES3.Load<bool>("Beam", SaveFileName, false);
            Bazooka = ES3.Load<bool>("Bazooka", SaveFileName, false);
            DushBom = ES3.Load<bool>("DushBom", SaveFileName, false);
            AssistCharaA = ES3.Load<bool>("AssistCharaA", SaveFileName, false);
        }

        public void HaveWeaponReset()
        {
            // Clears the weapon and special-gear fields and writes false for each into the current
            // slot file. The Shop flags in the default file are not changed.
            SlotID = SlotNumberCheck();
            Rifle = false;
            Bazooka = false;
            Missile = false;
            Boomerang = false;
            BoundBall = false;
            Beam = false;
            ES3.Save("Rifle", Bazooka, SaveFileName);
            ES3.Save("Bazooka", Bazooka, SaveFileName);
            ES3.Save("Missile", Missile, SaveFileName);
            ES3.Save("Boomerang", Boomerang, SaveFileName);
            ES3.Save("BoundBall", BoundBall, SaveFileName);
            ES3.Save("Beam", Beam, SaveFileName);
            DushBom = false;
            AssistCharaA = false;
            ES3.Save("DushBom", DushBom, SaveFileName);
            ES3.Save("AssistCharaA", AssistCharaA, SaveFileName);
        }

        public void BoteSet(bool Bool)
        {
            EqBote = Bool;
            // Written to the default file, so the value is shared across all slots.
            ES3.Save("EqBote", Bool);
        }
        public void BoteCheck()
        {
            EqBote = ES3.Load<bool>("EqBote", false);
        }
        public void MapAllSeeSet(bool Bool)
        {
            MapAllSee = Bool;
            // Uses the key "MapAllSeeSet", not the field name, and MapAllSeeCheck reads the same
            // key.
            ES3.Save("MapAllSeeSet", Bool);
        }
        public bool MapAllSeeCheck()
        {
            MapAllSee = ES3.Load<bool>("MapAllSeeSet", false);

            return MapAllSee;
        }
        public void MutekiModeSet(bool Bool)
        {
            MutekiMode = Bool;
            // Also stored globally, so toggling it affects every slot.
            ES3.Save("MutekiMode", Bool);
        }
        public bool MutekiModeCheck()
        {
            MutekiMode = ES3.Load<bool>("MutekiMode", false);

            return MutekiMode;
        }
        public void ShopMapAllSeeSet(bool Bool)
        {
            ShopMapAllSee = Bool;
            ES3.Save("ShopMapAllSee", Bool);
        }
        public bool ShopMapAllSeeCheck()
        {
            ShopMapAllSee = ES3.Load<bool>("ShopMapAllSee", false);

            return ShopMapAllSee;
        }

        public void ShopBazookaSet(bool Bool)
        {
            ShopBazooka = Bool;
            ES3.Save("ShopBazooka", Bool);
        }
        public bool ShopBazookaCheck()
        {
            ShopBazooka = ES3.Load<bool>("ShopBazooka", false);

            return ShopBazooka;
        }public void ShopMissileSet(bool Bool)
        {
            ShopMissile = Bool;
            ES3.Save("ShopMissile", Bool);
        }
        public bool ShopMissileCheck()
        {
            ShopMissile = ES3.Load<bool>("ShopMissile", false);

            return ShopMissile;
        }public void ShopBoomerangSet(bool Bool)
        {
            ShopBoomerang = Bool;
            ES3.Save("ShopBoomerang", Bool);
        }
        public bool ShopBoomerangCheck()
        {
            ShopBoomerang = ES3.Load<bool>("ShopBoomerang", false);

            return ShopBoomerang;
        }public void ShopBoundBallSet(bool Bool)
        {
            ShopBoundBall = Bool;
            ES3.Save("ShopBoundBall", Bool);
        }
        public bool ShopBoundBallCheck()
        {
            ShopBoundBall= ES3.Load<bool>("ShopBoundBall", false);

            return ShopBoundBall;
        }public void ShopBeamSet(bool Bool)
        {
            ShopBeam = Bool;
            ES3.Save("ShopBeam", Bool);
        }public bool ShopBeamCheck()
        {
            ShopBeam = ES3.Load<bool>("ShopBeam", false);

            return ShopBeam;
        }
        public void MosicSet(bool Bool)
        {
            MosicMode = Bool;
            ES3.Save("Mosic", Bool);
        }
        public bool MosicCheck()
        {
            MosicMode = ES3.Load<bool>("Mosic", false);

            return MosicMode;
        }

        public void SuperAutoMpSet(bool Bool)
        {
            SuperAutoMp = Bool;
            ES3.Save("SuperAutoMp", Bool);
        }
        public bool SuperAutoMpCheck()
        {
            SuperAutoMp = ES3.Load<bool>("SuperAutoMp", false);

            return SuperAutoMp;
        }
    }
}
