/*
 * Models each pet status meter, built from MRStatus rows. Each meter has a value bounded by its
 * own minimum and maximum, and per-minute rates of rise and fall. Saved values, keyed by StatusID,
 * overlay the table defaults at ReLoad. Changes come from AddValue and SubValue, called directly
 * or through UpdateStatusByEffectDict and UpdateStatusByMinutes. Only those two static updaters,
 * and a first run without a file, write values back. Every rise in a value also becomes experience
 * through DALPetExp.AddEXP, scaled by the status's own ratio.
 */
using System;
using System.Collections.Generic;
using Model;
using DB;

namespace DAL
{
    /// <summary>
    /// 宠物状态
    /// </summary>
    public class DALPetStatus
    {
        /// <summary>
        /// These field defaults are replaced for every status that ReLoad creates.
        /// </summary>
        public string StatusID = "s_";
        public string StatusNameSID;
        public string StatusAboutSID;
        /// <summary>
        /// Lower bound used by the clamps below; 0 unless the row sets it.
        /// </summary>
        private float MinValue;
        private float MaxValue = 100;
        public float AlertValue = 20;
        /// <summary>
        /// Experience granted per point of increase: with 0.5, a rise of 10 becomes 5 experience
        /// before DALPetExp applies its own factors.
        /// </summary>
        private float ExpEffectRatio = 1;
        private float DecreaseRatio = 1;
        public float IncreaseRatio = 1;
        /// <summary>
        /// Ids searched by IsEffectStatus.
        /// </summary>
        public List<string> StatusIDEffectList = new List<string>();

        /// <summary>
        /// Raw value, persisted as is. AddValue and SubValue keep it between MinValue and MaxValue,
        /// but a saved value is loaded without a clamp, and the readers below clamp what they
        /// return.
        /// </summary>
        private float m_value;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DALPetStatus()
        {
            
        }

        public override string ToString()
        {
            return base.ToString() + " " + this.StatusID + " " + this.StatusNameSID + " " + this.m_value;
        }

        /// <summary>
        ///  获取状态名
        /// </summary>
        /// <returns></returns>
        public string GetStatusName()
        {
            return Localization.Get(this.StatusNameSID);
        }
        /// <summary>
        ///  获取状态介绍
        /// </summary>
        /// <returns></returns>
        public string GetStatusAbout()
        {
            return Localization.Get(this.StatusAboutSID);
        }
        /// <summary>
        ///  获取最大值
        /// </summary>
        /// <returns></returns>
        public float GetMaxValue()
        {
            return MaxValue;
        }

        /// <summary>
        /// 获取状态数值(0 ~ MaxValue)
        /// </summary>
        /// <returns></returns>
        public float GetValue()
        {
            // Clamps only the returned number; m_value itself is not changed.
            if (this.m_value < MinValue)
            {
                return MinValue;
            }
            if (this.m_value > MaxValue)
            {
                return MaxValue;
            }
            return this.m_value;
        }
        /// <summary>
        /// 获取状体比例 (0 ~ 1)
        /// </summary>
        /// <returns></returns>
        public float GetNormalizedValue()
        {
            // Measures from zero, not from MinValue: with MaxValue 100, a raw 45 gives 0.45. The
            // result is clamped to 0..1.
            float v = this.m_value / MaxValue;
            if (v < 0)
            {
                return 0;
            }
            if (v > 1)
            {
                return 1;
            }
            return v;
        }
        /// <summary>
        /// debug的时候才使用，不应该这样使用该方法
        /// </summary>
        public void DebugSetNormalizedValue(float nv)
        {
            if (nv < 0)
            {
                nv = 0;
            }
            else if (nv > 1)
            {
                nv = 1;
            }
            // Stores that fraction of the maximum directly, with no save and no experience gain.
            this.m_value = nv * MaxValue;
        }
        /// <summary>
        ///  增加状态值
        /// </summary>
        /// <param name="deltaVal"></param>
        /// <returns> - 为实际改变的值</returns>
        public float AddValue(float deltaVal)
        {
            // Nothing happens at or above the maximum, so a full meter gives no experience.
            if (deltaVal <= 0 || this.m_value >= MaxValue)
            {
                return 0f;
            }
            float oldVal = this.m_value;
            this.m_value += deltaVal;
            if (this.m_value < MinValue)
            {
                this.m_value = MinValue;
            }
            else if (this.m_value > MaxValue)
            {
                this.m_value = MaxValue;
            }
            if (this.m_value != oldVal)
            {
                // The return is the change actually applied after clamping, and only that amount
                // earns experience. At 95 of 100, AddValue(10) moves to 100, returns 5 and adds 5
                // times ExpEffectRatio.
                deltaVal = this.m_value - oldVal;
                DALPetExp.AddEXP(deltaVal * ExpEffectRatio);
            }
            return deltaVal;
        }
        /// <summary>
        ///  减少状态值
        /// </summary>
        /// <param name="deltaVal"></param>
        /// <returns> - 为实际减少的值</returns>
        public float SubValue(float deltaVal)
        {
            // Non-positive amounts, or a value at or below the minimum, change nothing and return
            // 0.
            if (deltaVal <= 0 || this.m_value <= MinValue)
            {
                return 0f;
            }
            float oldVal = this.m_value;
            this.m_value -= deltaVal;
            if (this.m_value < MinValue)
            {
                this.m_value = MinValue;
            }
            else if (this.m_value > MaxValue)
            {
                this.m_value = MaxValue;
            }
            if (this.m_value != oldVal)
            {
                // The return is the signed change, so a fall comes back negative: at 10 with
                // minimum 0, SubValue(15) ends at 0 and returns -10. Callers in this class only
                // compare it with zero.
                deltaVal = this.m_value - oldVal;
            }
            return deltaVal;
        }

        /// <summary>
        ///  是否低于警戒点
        /// </summary>
        /// <returns></returns>
        public bool IsAlertValue()
        {
            // Strict comparison on the raw value, so a value exactly at AlertValue is not in
            // alert.
            return this.m_value < this.AlertValue;
        }
        /// <summary>
        ///  是否达到满值
        /// </summary>
        /// <returns></returns>
        public bool IsFullValue()
        {
            // Tolerances stand in for equality because the values are floats. With MaxValue 100,
            // 99.96 counts as full, and 99.3 counts only as almost full.
            return Math.Abs(this.m_value - MaxValue) < 0.05f;
        }
        /// <summary>
        ///  是否接近满值
        /// </summary>
        /// <returns></returns>
        public bool IsAlmostFull()
        {
            // Covers any value within 0.8 of the maximum, so every full value is also almost full.
            return Math.Abs(this.m_value - MaxValue) < 0.8f;
        }

        /// <summary>
        ///  因为statusId的状态而影响此状态
        /// </summary>
        /// <param name="statusId"></param>
        /// <returns></returns>
        public bool IsEffectStatus(string statusId)
        {
            // Linear scan of the ids; an id that is not listed returns false.
            foreach (string id in this.StatusIDEffectList)
            {
                if (id == statusId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///  需要多少分钟充满状态值
        /// </summary>
        /// <returns></returns>
        public float CalMinutesToFullValue()
        {
            // Minutes needed at IncreaseRatio per minute, scaled by DebugGameTimeFactor. At 40 of
            // 100 with ratio 2 and factor 1 this is 30. A value at or over the maximum returns 0.
            float m = (MaxValue - this.m_value) / (IncreaseRatio * DALPetInfo.DebugGameTimeFactor);
            if (m <= 0.0f)
            {
                return 0;
            }
            return m;
        }
        /// <summary>
        ///  需要多少分钟减到警戒点
        /// </summary>
        /// <returns></returns>
        public float CalMinutesToAlertValue()
        {
            // Not clamped, so below AlertValue the result is negative: value 10, alert 20 and
            // ratio 1 give -10.
            float m = (this.m_value - this.AlertValue) / (this.DecreaseRatio * DALPetInfo.DebugGameTimeFactor);
            return m;
        }

        /// <summary>
        ///  所有增加
        /// </summary>
        /// <param name="minutes"></param>
        /// <returns></returns>
        public float IncreaseByMiutes(float minutes)
        {
            // Goes through AddValue, so the rise is clamped and earns experience, but nothing is
            // saved here.
            return this.AddValue(this.IncreaseRatio * minutes * DALPetInfo.DebugGameTimeFactor);
        }
        /// <summary>
        ///  状态都减少, 因为特殊状态时间膨胀了多少分钟，就减少多少，这个方法是按一分钟为单位
        /// </summary>
        /// <param name="minutes"></param>
        /// <returns></returns>
        public float DecreseByMinutes(float minutes)
        {
            // Goes through SubValue, so the result is negative or zero, and nothing is saved here.
            return this.SubValue(this.DecreaseRatio * minutes * DALPetInfo.DebugGameTimeFactor);
        }

        /// <summary>
        ///  通过状态效果计算
        /// </summary>
        public static void UpdateStatusByEffectDict(Dictionary<string, double> status_effect_dict)
        {
            // Each key is a StatusID and each value a signed change. Unknown ids are skipped, and
            // a change of zero calls neither method.
            Load();
            int updateC = 0;
            bool isUpdate = false;
            foreach (KeyValuePair<string, double> kv in status_effect_dict)
            {
                DALPetStatus ps = GetObjById(kv.Key);
                if (ps == null)
                {
                    continue;
                }
                float deltaVal = (float)kv.Value;
                if (deltaVal > 0)
                {
                    isUpdate = ps.AddValue(deltaVal) != 0 ? true : false;
                }
                else if (deltaVal < 0)
                {
                    isUpdate = ps.SubValue(-deltaVal) != 0 ? true : false;
                }
                if (isUpdate)
                {
                    updateC++;
                }
            }
            // One write covers every status that changed.
            if (updateC > 0)
            {
                SaveValues();
            }
        }

        /// <summary>
        /// Advances every status by the elapsed minutes. While sleeping, the status whose id equals
        /// S_sleep rises at its IncreaseRatio and all others fall at their DecreaseRatio. Example:
        /// 10 minutes with DecreaseRatio 0.5 and factor 1 lower a value by 5.
        /// </summary>
        public static void UpdateStatusByMinutes(float minutes, bool isSleeping = false, string S_sleep = "S_sleep")
        {
            Load();
            bool isChanged = false;
            foreach (DALPetStatus ps in s_m_all_list)
            {
                if (isSleeping && ps.StatusID == S_sleep)
                {
                    // This rise is scaled by the time factor, as are the falls below.
                    if (ps.AddValue(ps.IncreaseRatio * minutes * DALPetInfo.DebugGameTimeFactor) != 0)
                    {
                        isChanged = true;
                    }
                }
                else
                {
                    if (ps.SubValue(ps.DecreaseRatio * minutes * DALPetInfo.DebugGameTimeFactor) != 0)
                    {
                        isChanged = true;
                    }
                }
            }
            // Writes only if at least one value moved.
            if (isChanged)
            {
                SaveValues();
            }
        }

        /// <summary>
        ///  格式化
        /// </summary>
        /// <returns></returns>
        public static string GetString()
        {
            Load();
            string str = string.Empty;
            foreach (DALPetStatus ps in s_m_all_list)
            {
                str += ps.ToString() + "\n";
            }
            return str;
        }

        /// <summary>
        /// JSON object that maps each StatusID to its raw value.
        /// </summary>
        private static String FILE_PATH = PlatformHelper.PersistenceDataPath() + "/ps";

        private static bool s_m_isloaded = false;
        /// <summary>
        /// Lets callers check whether ReLoad has run without triggering it.
        /// </summary>
        public static bool IsLoaded()
        {
            return s_m_isloaded;
        }
        private static Dictionary<string, DALPetStatus> s_m_all_dict = new Dictionary<string, DALPetStatus>();
        private static List<DALPetStatus> s_m_all_list = new List<DALPetStatus>();
        /// <summary>
        /// 加载
        /// </summary>
        public static void Load()
        {
            if (!s_m_isloaded)
            {
                ReLoad();
            }
        }

        /// <summary>
        ///  保存分数
        /// </summary>
        private static void SaveValues()
        {
            Load();
            LitJson.JsonData jd = new LitJson.JsonData();
            foreach (DALPetStatus ws in s_m_all_list)
            {
                // Stores the raw, unclamped value of each status.
                jd[ws.StatusID] = ws.m_value;
            }
            DBJsonStorage.SaveConfig(FILE_PATH, jd);
        }

        public static void ReLoad()
        {
            // Set first, so SaveValues and GetObjById, which both call Load, do not re-enter
            // ReLoad.
            s_m_isloaded = true;
            s_m_all_dict.Clear();
            s_m_all_list.Clear();
            List<Model.MRStatus> list = Model.MRStatus.GetList();
            foreach (Model.MRStatus wsc in list)
            {
                DALPetStatus pa = new DALPetStatus();
                pa.StatusID = wsc.StatusID;
                pa.StatusNameSID = wsc.StatusNameSID;
                pa.StatusAboutSID = wsc.StatusAboutSID;
                pa.MinValue = wsc.MinValue;
                pa.MaxValue = wsc.MaxValue;
                pa.AlertValue = wsc.AlertValue;
                pa.ExpEffectRatio = wsc.ExpEffectRatio;
                pa.DecreaseRatio = wsc.DecreaseRatio;
                pa.IncreaseRatio = wsc.IncreaseRatio;
                pa.StatusIDEffectList = wsc.StatusIDEffectList;
                // Table default, kept when the file has no entry for this id.
                pa.m_value = wsc.DefaultValue;
                s_m_all_list.Add(pa);
                s_m_all_dict[pa.StatusID] = pa;
            }
            LitJson.JsonData jd = DBJsonStorage.LoadConfig(FILE_PATH);
            if (jd == null)
            {
                // First run: the defaults just built are written out as the initial record.
                SaveValues();
            }
            else
            {
                try
                {
                    // Only ids present in both the file and the table are applied; stale keys are
                    // ignored. A value that fails its cast stops the loop, and statuses not yet
                    // reached keep their defaults.
                    foreach (string k in jd.Keys)
                    {
                        DALPetStatus o = GetObjById(k);
                        if (o == null)
                        {
                            continue;
                        }
                        // Values are read back through double, the JSON type a float takes when
                        // SaveValues stores it.
                        o.m_value = (float)((double)jd[k]);
                    }
                }
                catch (Exception e)
                {
                    GLConsole.Log(e);
                }
            }
        }
        /// <summary>
        /// 获取所有
        /// </summary>
        /// <returns></returns>
        public static List<DALPetStatus> AllList()
        {
            Load();
            return s_m_all_list;
        }
        /// <summary>
        /// 通过ID获取
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DALPetStatus GetObjById(string id)
        {
            Load();
            if (s_m_all_dict.ContainsKey(id))
            {
                return s_m_all_dict[id];
            }
            return null;
        }
        /// <summary>
        /// 获取睡眠
        /// </summary>
        /// <returns></returns>
        public static DALPetStatus GetStatusObj_Sleep()
        {
            // Fixed id; returns null if the table has no such row. UpdateStatusByMinutes uses the
            // same id by default for sleep.
            return DALPetStatus.GetObjById("S_sleep");
        }
        /// <summary>
        /// 获取饥饿
        /// </summary>
        /// <returns></returns>
        public static DALPetStatus GetStatusObj_Hunger()
        {
            return DALPetStatus.GetObjById("S_hunger");
        }
        /// <summary>
        /// 获取快乐
        /// </summary>
        /// <returns></returns>
        public static DALPetStatus GetStatusObj_Happy()
        {
            return DALPetStatus.GetObjById("S_happy");
        }
        /// <summary>
        /// 获取干净
        /// </summary>
        /// <returns></returns>
        public static DALPetStatus GetStatusObj_Clean()
        {
            return DALPetStatus.GetObjById("S_clean");
        }
        /// <summary>
        /// 获取美丽
        /// </summary>
        /// <returns></returns>
        public static DALPetStatus GetStatusObj_Beauty()
        {
            return DALPetStatus.GetObjById("S_beauty");
        }
    }
}
