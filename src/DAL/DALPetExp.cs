/*
 * Keeps the pet's one save record of coins, diamonds, level experience, grade experience, level,
 * grade and experience accelerator in static fields, mirrored to one JSON file. ReLoad fills the
 * fields from that file, resolves the grade object against MRGrade.GetList and clamps the level
 * against MRLevelExp.GetList; the getters that index those lists need it to have run. Every
 * mutator changes a field and then calls Save, which rewrites the whole record. Save begins with
 * Load, so a first Load reached through Save would read the file over a change just made; Load
 * should run before any mutator.
 */
using System;
using System.Collections.Generic;
using Model;
using DB;

namespace DAL
{
    /// <summary>
    ///  宠物EXP值信息
    /// </summary>
    public static class DALPetExp
    {

        /// <summary>
        ///  Grade信息
        /// </summary>
        private static MRGrade _s_m_currentGradeObj = null;
        /// <summary>
        /// Position of _s_m_currentGradeObj within _s_m_GradeObjList. The next and previous grade
        /// checks, UpGrade and DownGrade all step by this index, and each step reassigns the object
        /// and the grade id along with it.
        /// </summary>
        private static int _s_m_currentGradeIndex = 0;
        /// <summary>
        /// Grade table from MRGrade.GetList, in the order that UpGrade walks through it; filled by
        /// ReLoad.
        /// </summary>
        private static List<MRGrade> _s_m_GradeObjList = null;
        /// <summary>
        ///  Level和经验的对应列表
        /// </summary>
        private static List<MRLevelExp> _s_m_LevelExpList = null;
        /// <summary>
        ///  金币数
        /// </summary>
        private static int s_m_coinCount = 0;
        /// <summary>
        /// Running sum of every amount passed to AddCoin. SubCoin never lowers it, so it exceeds
        /// s_m_coinCount by all the coins spent.
        /// </summary>
        private static int s_m_coinCountTotal = 0;       
        /// <summary>
        ///  钻石数
        /// </summary>
        private static int s_m_diamondCount = 0;
        /// <summary>
        /// Running sum of the positive amounts accepted by AddDiamond; SubDiamond leaves it alone.
        /// </summary>
        private static int s_m_diamondCountTotal = 0;       
        /// <summary>
        ///  二倍金币是否启用
        /// </summary>
        private static bool s_m_isDoubleCoin = false;
        /// <summary>
        ///  升级经验值
        /// </summary>
        private static float s_m_expOfLevel = 0.0f;
        /// <summary>
        ///  升段经验值
        /// </summary>
        private static float s_m_expOfGrade = 0.0f;
        /// <summary>
        ///  当前Level
        /// </summary>
        private static int s_m_currentLevel = 0;
        /// <summary>
        ///  Grade ID
        /// </summary>
        private static string s_m_currentGradeId = string.Empty;       
        /// <summary>
        ///  经验加速器的值(%数 -- int)
        /// </summary>
        private static int s_m_expAccelerator = 0;

        /// <summary>
        /// Location of the JSON record that ReLoad reads and Save writes, fixed when the class is
        /// first initialised.
        /// </summary>
        private static String FILE_PATH = PlatformHelper.PersistenceDataPath() + "/pe";

        /// <summary>
        ///  格式化输出
        /// </summary>
        /// <returns></returns>
        public static string GetString()
        {
            // Loads first so the text reflects the saved record and the lists that the level and
            // grade parts index.
            Load();
            return "l:" + GetCurrentLevel() + " " + GetEXPofLevel() + "/" + GetEXPForUplevel() + " isLevelUp:" + IsLevelUp() 
                + " hasNextLevel:" + HasNextLevel() + " ExpAcc:" + GetEXPAccelerator()
                + "\n g:" + GetCurrentGradeID() + " " + GetEXPofGrade() + "/" + GetEXPForUpgrade() + " isGradeUp:" + IsGradeUp()
                + " HasNextGrade:" + HasNextGrade() + " HasPrevGrade:" + HasPrevGrade()
                + "\n coin:" + GetCoinCount() + "|" + GetTotalCoin() 
                + " diamond:" + GetDiamondCount() + "|" + GetTotalDiamond()
                + " rid:" + GetPetResourceId()
                ;
        }

        /// <summary>
        ///  获取当前金币数
        /// </summary>
        /// <returns></returns>
        public static int GetCoinCount()
        {
            return s_m_coinCount;
        }       
        /// <summary>
        ///  获取总共添加的金币数
        /// </summary>        
        /// <returns></returns>
        public static int GetTotalCoin()
        {
            return s_m_coinCountTotal;
        }
        /// <summary>
        ///  增加金币
        /// </summary>
        /// <param name="dn"></param>
        /// <returns></returns>
        public static int AddCoin(int dn)
        {
            // dn is applied as given to both the balance and the lifetime total, and the record is
            // written at once; unlike AddDiamond there is no guard here, so the caller decides
            // which amounts are valid.
            s_m_coinCount += dn;
            s_m_coinCountTotal += dn;
            Save();
            return dn;
        }
        /// <summary>
        ///  减少金币
        /// </summary>
        /// <param name="dn"></param>
        /// <returns></returns>
        public static int SubCoin(int dn)
        {
            // Spending is all or nothing: zero, negative or larger-than-balance amounts change
            // nothing and return 0, so the result shows whether the purchase went through.
            // Example: with a balance of 50, SubCoin(60) returns 0, while SubCoin(30) leaves 20
            // and returns 30.
            if (dn <= 0 || dn > s_m_coinCount)
            {
                return 0;
            }
            // Only the balance drops; s_m_coinCountTotal keeps the earned amount.
            s_m_coinCount -= dn;
            Save();
            return dn;
        }

        /// <summary>
        ///  获取当前钻石数
        /// </summary>
        /// <returns></returns>
        public static int GetDiamondCount()
        {
            return s_m_diamondCount;
        }
        /// <summary>
        ///  获取总共包含的钻石
        /// </summary>
        /// <returns></returns>
        public static int GetTotalDiamond()
        {
            return s_m_diamondCountTotal;
        }
        /// <summary>
        ///  添加钻石
        /// </summary>
        /// <param name="dn"></param>
        /// <returns></returns>
        public static int AddDiamond(int dn)
        {
            // Non-positive amounts are ignored and reported as 0, so the lifetime total only
            // grows.
            if (dn <= 0)
            {
                return 0;
            }
            s_m_diamondCount += dn;
            s_m_diamondCountTotal += dn;
            Save();
            return dn;
        }
        /// <summary>
        ///  减少钻石
        /// </summary>
        /// <param name="dn"></param>
        /// <returns></returns>
        public static int SubDiamond(int dn)
        {
            // Same all-or-nothing rule as SubCoin: with 5 diamonds, SubDiamond(6) returns 0 and
            // changes nothing.
            if (dn <= 0 || dn > s_m_diamondCount)
            {
                return 0;
            }
            s_m_diamondCount -= dn;
            Save();
            return dn;
        }

        /// <summary>
        ///  是否启动了二倍金币
        /// </summary>
        /// <returns></returns>
        public static bool IsDoubleCoin()
        {
            return s_m_isDoubleCoin;
        }
        /// <summary>
        ///  设置二倍金币为启用状态
        /// </summary>
        public static void SetDoubleCoinOn()
        {
            // Turning the flag on is one way in this class. It saves only when the flag actually
            // changes, so repeated calls cause no file writes.
            if (s_m_isDoubleCoin)
            {
                return;
            }
            s_m_isDoubleCoin = true;
            Save();
        }

        /// <summary>
        ///  获取升级等级值
        /// </summary>
        /// <returns></returns>
        public static float GetEXPofLevel()
        {
            return s_m_expOfLevel;
        }
        /// <summary>
        ///  获取升段值
        /// </summary>
        /// <returns></returns>
        public static float GetEXPofGrade()
        {
            return s_m_expOfGrade;
        }
        /// <summary>
        ///  获取当前等级
        /// </summary>
        /// <returns></returns>
        public static int GetCurrentLevel()
        {
            return s_m_currentLevel;
        }
        /// <summary>
        ///  获取当前段
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentGradeID()
        {
            return s_m_currentGradeId;
        }
        /// <summary>
        ///  获取当前段名
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentGradeName()
        {
            // Reads the grade object that ReLoad or a grade step set, and looks its name up in the
            // localisation table by string id.
            return Localization.Get(_s_m_currentGradeObj.GradeNameSID);
        }
        /// <summary>
        ///  获取当前段介绍
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentGradeAbout()
        {
            return Localization.Get(_s_m_currentGradeObj.GradeAboutSID);
        }
        /// <summary>
        ///  获取当前级需要的EXP
        /// </summary>
        /// <returns></returns>
        public static int GetEXPForUplevel()
        {
            // Indexed by the current level, which ReLoad clamps into the list's range. The row at
            // index n holds the experience needed to leave level n.
            return _s_m_LevelExpList[s_m_currentLevel].Exp;
        }
        /// <summary>
        ///  获取当前段需要的EXP
        /// </summary>
        /// <returns></returns>
        public static int GetEXPForUpgrade()
        {
            return _s_m_currentGradeObj.Exp;
        }
        /// <summary>
        ///  增加EXP
        /// </summary>
        /// <param name="deltaExp"></param>
        public static void AddEXP(float deltaExp)
        {
            // Zero and negative gains are dropped, so the experience pools only fall when UpLevel
            // or UpGrade spend them.
            if (deltaExp <= 0)
            {
                return;
            }
            // The accelerator is a percentage turned into a multiplier. A value of 30 gives 1.3,
            // so AddEXP(10) with DebugGameExpFactor 1 adds 13 to both pools.
            float expAccelerator = GetEXPAccelerator() / 100f + 1.0f;
            // Level and grade experience are separate pools fed by the same gain, and each is
            // spent against its own table.
            s_m_expOfLevel += deltaExp * expAccelerator * DALPetInfo.DebugGameExpFactor;
            s_m_expOfGrade += deltaExp * expAccelerator * DALPetInfo.DebugGameExpFactor;
            Save();
        }

        /// <summary>
        ///  判断当前等级是否需要升级
        /// </summary>
        /// <returns></returns>
        public static bool IsLevelUp()
        {
            // Compares against the current row. At the last level it can therefore be true once
            // enough experience builds up, even though UpLevel then refuses.
            return DALPetExp.GetEXPofLevel() >= DALPetExp.GetEXPForUplevel();
        }
        /// <summary>
        ///  判断是否需要升段
        /// </summary>
        /// <returns></returns>
        public static bool IsGradeUp()
        {
            return DALPetExp.GetEXPofGrade() >= DALPetExp.GetEXPForUpgrade();
        }
        /// <summary>
        ///  是否存在下一级
        /// </summary>
        /// <returns></returns>
        public static bool HasNextLevel()
        {
            // Levels are list indexes: with 10 rows the last level is 9, and this is false there.
            return s_m_currentLevel + 1 < _s_m_LevelExpList.Count;
        }
        /// <summary>
        ///  升级
        /// </summary>
        /// <returns> - NULL 无法升级</returns>
        public static DALEvent UpLevel()
        {
            // Both refusals return null rather than throwing, so a caller can loop until null to
            // apply several levels.
            if (!IsLevelUp())
            {
                return null;
            }
            if (!HasNextLevel())
            {
                return null;
            }
            // Only the threshold is removed, so any surplus carries over. Example: 120 experience
            // against a 100 threshold leaves 20 at the next level, which may be enough for another
            // call.
            s_m_expOfLevel -= DALPetExp.GetEXPForUplevel();
            s_m_currentLevel++;
            Save();
            return DALEvent.E_UpLevel(s_m_currentLevel);
        }

        /// <summary>
        ///  是否存在下一段
        /// </summary>
        /// <returns></returns>
        public static bool HasNextGrade()
        {
            // Same index rule as for levels: true unless the current grade is the last entry of
            // _s_m_GradeObjList.
            return _s_m_currentGradeIndex + 1 < _s_m_GradeObjList.Count;
        }
        /// <summary>
        ///  升段
        /// </summary>
        /// <returns></returns>
        public static DALEvent UpGrade()
        {
            if (!IsGradeUp())
            {
                return null;
            }
            if (!HasNextGrade())
            {
                return null;
            }
            // Surplus grade experience carries into the next grade, as in UpLevel. The index, the
            // object and the id are then moved together, so all three name the same grade.
            s_m_expOfGrade -= DALPetExp.GetEXPForUpgrade();
            _s_m_currentGradeIndex++;
            _s_m_currentGradeObj = _s_m_GradeObjList[_s_m_currentGradeIndex];
            s_m_currentGradeId = _s_m_currentGradeObj.GradeId;
            Save();
            return DALEvent.E_UpGrade(s_m_currentGradeId);
        }

        /// <summary>
        ///  是否存在上一段
        /// </summary>
        /// <returns></returns>
        public static bool HasPrevGrade()
        {
            // True for every grade except the first.
            return _s_m_currentGradeIndex - 1 >= 0;
        }

        /// <summary>
        ///  降段
        /// </summary>
        /// <returns></returns>
        public static bool DownGrade()
        {
            if (!HasPrevGrade())
            {
                return false;
            }
            // Grade experience is rescaled to the lower grade's threshold, keeping the same
            // fraction of progress: 50 of 200 becomes 25 of 100. The divisor is the current
            // grade's threshold, so this runs before the index drops.
            s_m_expOfGrade = s_m_expOfGrade * _s_m_GradeObjList[_s_m_currentGradeIndex - 1].Exp / DALPetExp.GetEXPForUpgrade();
            _s_m_currentGradeIndex--;
            _s_m_currentGradeObj = _s_m_GradeObjList[_s_m_currentGradeIndex];
            s_m_currentGradeId = _s_m_currentGradeObj.GradeId;
            Save();
            return true;
        }

        /// <summary>
        /// 计算角色从0开始的经验值总和(EXP TOTAL)
        /// </summary>
        /// <returns></returns>
        public static float CalculateTotalEXP()
        {
            // Sums the thresholds of every level already passed, plus the experience inside the
            // current level. Example: thresholds 100 and 200 at level 2, with 30 in hand, give
            // 330.
            float totalExp = DALPetExp.s_m_expOfLevel;
            for (int i = 0; i < s_m_currentLevel; i++)
            {
                totalExp += _s_m_LevelExpList[i].Exp;
            }
            return totalExp;
        }

        /// <summary>
        ///  获取经验加速器的值(0~100)
        /// </summary>
        /// <returns></returns>
        public static int GetEXPAccelerator()
        {
            return s_m_expAccelerator;
        }
        /// <summary>
        ///  添加经验加速器的值(0~100)，如果超过100则从0开始计算。
        /// </summary>
        /// <param name="acceleratorDeltVal"></param>
        /// <returns></returns>
        public static int AddExpAccelerator(int acceleratorDeltVal)
        {
            // Non-positive input returns 0 and leaves the value as it is.
            if (acceleratorDeltVal <= 0)
            {
                return 0;
            }
            int oldVal = s_m_expAccelerator;
            s_m_expAccelerator += acceleratorDeltVal;
            // Wraps past 100 by subtracting 100 once, so 90 plus 25 becomes 15. A sum of exactly
            // 100 is kept.
            if (s_m_expAccelerator > 100)
            {
                s_m_expAccelerator -= 100;
            }
            // The return is the signed change after wrapping, so 90 plus 25 returns -75. When the
            // sum wraps back onto the old value, as 40 plus 100 does, nothing is saved and the
            // requested 100 is returned unchanged.
            if (s_m_expAccelerator != oldVal)
            {
                acceleratorDeltVal = s_m_expAccelerator - oldVal;
                Save();
            }
            return acceleratorDeltVal;
        }

        /// <summary>
        ///  获取当前Pet播放对应的Resource ID
        /// </summary>
        public static string GetPetResourceId()
        {
            return _s_m_currentGradeObj.ResourceId;
        }
        /// <summary>
        ///  获取当前Pet播放对应的Resource Object
        /// </summary>
        /// <returns></returns>
        public static object GetPetResource()
        {
            return ResourceMgr.GetResourceById(GetPetResourceId());
        }

        /// <summary>
        /// Set at the start of ReLoad, before anything in it can call Save, so the Load inside Save
        /// returns at once instead of reloading again.
        /// </summary>
        private static bool s_m_isloaded = false;
        public static void Load()
        {
            if (!s_m_isloaded)
            {
                ReLoad();
            }
        }
        public static void ReLoad()
        {
            s_m_isloaded = true;
            // A null result means there is no saved record yet. The defaults now in the fields are
            // written out, so later loads find a file.
            LitJson.JsonData jd = DBJsonStorage.LoadConfig(FILE_PATH);
            if (jd == null)
            {
                Save();
            }
            else
            {
                // The first key that is missing or fails its cast ends the block. Fields assigned
                // before it keep the file's values, later ones keep what they held before, and the
                // error is only logged.
                try
                {
                    DALPetExp.s_m_coinCount = (int)jd["coinCount"];
                    DALPetExp.s_m_coinCountTotal = (int)jd["coinCountTotal"];
                    DALPetExp.s_m_diamondCount = (int)jd["diamondCount"];
                    DALPetExp.s_m_diamondCountTotal = (int)jd["diamondCountTotal"];
                    DALPetExp.s_m_isDoubleCoin = (bool)jd["isDoubleCoin"];
                    // Save stores these floats as JSON doubles, so they are read back through
                    // double and narrowed.
                    DALPetExp.s_m_expOfLevel = (float)(double)jd["expOfLevel"];
                    DALPetExp.s_m_expOfGrade = (float)(double)jd["expOfGrade"];
                    DALPetExp.s_m_currentLevel = (int)jd["currentLevel"];
                    DALPetExp.s_m_currentGradeId = (string)jd["currentGradeId"];
                    DALPetExp.s_m_expAccelerator = (int)jd["expAccelerator"];
                }
                catch (Exception e)
                {
                    GLConsole.Log(e);
                }
            }

            // Finds the saved grade id by a linear scan, which leaves the index on the match.
            _s_m_GradeObjList = MRGrade.GetList();
            _s_m_currentGradeObj = null;
            _s_m_currentGradeIndex = 0;
            while (_s_m_currentGradeIndex < _s_m_GradeObjList.Count)
            {
                if (_s_m_GradeObjList[_s_m_currentGradeIndex].GradeId == s_m_currentGradeId)
                {
                    _s_m_currentGradeObj = _s_m_GradeObjList[_s_m_currentGradeIndex];
                    break;
                }
                _s_m_currentGradeIndex++;
            }
            // An unknown or empty saved id falls back to the first grade and replaces the id in
            // memory. The file only gets the new id at the next Save. This needs MRGrade.GetList
            // to return at least one row.
            if (_s_m_currentGradeObj == null)
            {
                _s_m_currentGradeIndex = 0;
                _s_m_currentGradeObj = _s_m_GradeObjList[_s_m_currentGradeIndex];
                DALPetExp.s_m_currentGradeId = DALPetExp._s_m_currentGradeObj.GradeId;
            }

            _s_m_LevelExpList = MRLevelExp.GetList();
            // A saved level beyond the table is pulled back to the last row, so level 12 with 10
            // rows becomes 9. Level experience stays as saved.
            if (DALPetExp.s_m_currentLevel >= _s_m_LevelExpList.Count)
            {
                DALPetExp.s_m_currentLevel = _s_m_LevelExpList.Count - 1;
            }
            // Reached only for a negative level, which includes an empty level table: the clamp
            // above then sets the level to -1.
            if (DALPetExp.s_m_currentLevel < 0)
            {
                DALPetExp.s_m_currentLevel = 0;
                throw new Exception("level < 0");
            }
        }
        /// <summary>
        ///  保存
        /// </summary>
        private static void Save()
        {
            // When Save is the first call, this keeps it from writing defaults over an unread
            // file. Inside ReLoad it returns at once.
            Load();
            // A fresh object holding every persisted field, so each save replaces the whole record
            // rather than patching keys.
            LitJson.JsonData jd = new LitJson.JsonData();

            jd["coinCount"] = DALPetExp.s_m_coinCount;
            jd["coinCountTotal"] = DALPetExp.s_m_coinCountTotal;
            jd["diamondCount"] = DALPetExp.s_m_diamondCount;
            jd["diamondCountTotal"] = DALPetExp.s_m_diamondCountTotal;

            jd["isDoubleCoin"] = DALPetExp.s_m_isDoubleCoin;
            jd["expOfLevel"] = DALPetExp.s_m_expOfLevel;
            jd["expOfGrade"] = DALPetExp.s_m_expOfGrade;
            jd["currentLevel"] = DALPetExp.s_m_currentLevel;
            jd["currentGradeId"] = DALPetExp.s_m_currentGradeId;

            jd["expAccelerator"] = DALPetExp.s_m_expAccelerator;

            DBJsonStorage.SaveConfig(FILE_PATH, jd);
        }
    }
}
