/*
 * Holds the pet's settings and session state in static fields: its name, the music, sound and
 * message switches, play times, and the current scene and sleep flag. ReLoad first resolves the
 * default scene through SceneChangerBehaviourScript, then fills the persisted fields from a JSON
 * file, and Save writes them back as one record. GameStart and GameQuit bracket each session, with
 * GameActive and GameInactive forwarding to them, and they are the calls that save. Several
 * setters only change memory, and their values reach the file with the next Save.
 */
using System;
using Model;
using DB;

namespace DAL
{
    /// <summary>
    ///  宠物状态
    /// </summary>
    public static class DALPetInfo
    {
        public static string PetName = string.Empty;
        /// <summary>
        /// Name returned by GetPetName when PetName is null or empty.
        /// </summary>
        private const string DEFAULT_PET_NAME = "pretty girl";
        /// <summary>
        /// Not read or written by Load or Save, so it lasts only for the current run.
        /// </summary>
        public static bool CanListen = false;
        public static bool UseMusic = true;
        public static bool UseSound = true;
        public static bool UseMessage = false;
          
        /// <summary>
        ///  启动时间
        /// </summary>
        public static DateTime GameStartTime = DateTime.Now;
        public static DateTime LastGameQuitTime = DateTime.Now;
        /// <summary>
        /// Doubles as the first-play flag: a value of exactly 0 means first play. A run with no save
        /// file sets it to 0; otherwise the start value of 0.1 counts as not first play.
        /// </summary>
        public static float LastGameHours = 0.1f;
        /// <summary>
        /// Grows by LastGameHours at each GameQuit. Neither hour field is among the saved keys.
        /// </summary>
        public static float TotalGameHours = 0.1f;
        public static float StatusCheckDurationSecond = 10.0f;
        /// <summary>
        /// Multiplier that DALPetStatus applies to elapsed minutes, both in its timed updates and
        /// in its time-to-value estimates.
        /// </summary>
        public static float DebugGameTimeFactor = 1.0f;
        /// <summary>
        /// Multiplier applied to every experience gain in DALPetExp.AddEXP.
        /// </summary>
        public static float DebugGameExpFactor = 1.0f;

        public static string CurrentPage = string.Empty;
        private static string s_m_currentScene = string.Empty;
        private static string s_m_defaultScene = string.Empty;
        private static bool s_m_isSleeping = false;
        private static bool s_m_isMoving = false;
        private static bool s_m_isSitSoFa = false;
        private static bool s_m_isToOtherScene = false;

        /// <summary>
        /// JSON record read by ReLoad and written by Save.
        /// </summary>
        private static String FILE_PATH = PlatformHelper.PersistenceDataPath() + "/talkingfriend";

        /// <summary>
        /// Set first thing in ReLoad, so the Load inside Save does not re-enter it.
        /// </summary>
        private static bool s_m_isloaded = false;


        /// <summary>
        ///  格式化输出
        /// </summary>
        /// <returns></returns>
        public static string GetString()
        {
            // Loads first so the text reflects the saved record.
            Load();
            return DALPetInfo.PetName + " music:" + UseMusic + " sound:" + UseSound + " msg:" + UseMessage
                + " hours:" + LastGameHours + "|" + TotalGameHours + " scds:" + StatusCheckDurationSecond
                + "\n sleep:" + DALPetInfo.IsSleeping() + " currentSene:" + GetCurrentSence() + " defaultSence:" + GetDefaultSence()
                + " firstPlay:" + DALPetInfo.IsFirstTimePlay()
                + "\n st:" + GameStartTime.ToString("yyyy-MM-dd HH:mm:ss.fff") + " et:" + LastGameQuitTime.ToString("yyyy-MM-dd HH:mm:ss.fff")
                + " dtf:" + DebugGameTimeFactor + " def:" + DebugGameExpFactor
                ;
        }
        /// <summary>
        ///  游戏开始，当游戏启动、解除暂停、回到前台统一使用这个
        /// </summary>
        public static void GameStart()
        {
            Load();
            DALPetInfo.GameStartTime = DateTime.Now;
            Save();
        }
        /// <summary>
        ///  游戏暂停、游戏中止，统一使用这个
        /// </summary>
        public static void GameQuit()
        {
            // Loads before stamping the time, so a first load cannot overwrite the new value.
            Load();
            DALPetInfo.LastGameQuitTime = DateTime.Now;
            // Session length is the quit time minus the last GameStart: starting at 10:00 and
            // quitting at 11:30 gives 1.5 hours, which is added to the total. Two GameQuit calls
            // without a GameStart between them both measure from the same start, so the total
            // counts that span twice.
            DALPetInfo.LastGameHours = (float)(DALPetInfo.LastGameQuitTime - DALPetInfo.GameStartTime).TotalHours;
            DALPetInfo.TotalGameHours += DALPetInfo.LastGameHours;
            Save();
        }
        /// <summary>
        ///  没有焦点，游戏失活了
        /// </summary>
        public static void GameInactive()
        {
            GameQuit();
        }
        /// <summary>
        ///  获取到焦点，游戏被激活了
        /// </summary>
        public static void GameActive()
        {
            DALPetInfo.GameStart();
        }

        /// <summary>
        ///  设置宠物名字
        /// </summary>
        /// <param name="name"></param>
        public static string SetPetName(string name)
        {
            // Any value is stored and saved as given, including null or empty. Reads fall back to
            // the default name. The save is read first, so its load does not overwrite the new name.
            Load();
            DALPetInfo.PetName = name;
            Save();
            return DALPetInfo.PetName;
        }
        /// <summary>
        ///  获取宠物名字
        /// </summary>
        /// <returns></returns>
        public static string GetPetName()
        {
            // A null or empty name is replaced with the default in memory only; nothing is saved
            // here.
            if (string.IsNullOrEmpty(DALPetInfo.PetName))
            {
                DALPetInfo.PetName = DEFAULT_PET_NAME;
            }
            return DALPetInfo.PetName;
        }

        /// <summary>
        ///  获取默认的场景(DEFAULT_SCENE)
        /// </summary>
        /// <returns></returns>
        public static string GetDefaultSence()
        {
            return s_m_defaultScene;
        }

        /// <summary>
        ///  保存当前的场景
        /// </summary>
        /// <param name="sceneName"></param>
        public static void SetCurrentSence(string sceneName)
        {
            // Memory only. The scene reaches the file at the next Save, made by GameStart,
            // GameQuit or SetPetName.
            Load();
            s_m_currentScene = sceneName;
        }
        /// <summary>
        ///  获取当前的场景
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentSence()
        {
            return s_m_currentScene;
        }

        /// <summary>
        /// 保存当前的睡觉状态
        /// </summary>
        public static void SetSleeping(bool isSleeping)
        {
            // Like the scene, this is stored in memory and saved with the next full record.
            Load();
            s_m_isSleeping = isSleeping;
        }
        /// <summary>
        /// 获取睡觉
        /// </summary>
        /// <returns></returns>
        public static bool IsSleeping()
        {
            return s_m_isSleeping;
        }

        /// <summary>
        /// These motion and location flags are never loaded or saved, so they start false on each
        /// run.
        /// </summary>
        public static void SetMoving(bool isMoving)
        {
            s_m_isMoving = isMoving;
        }

        public static bool IsMoving()
        {
            return s_m_isMoving;
        }
        public static void SetSitSoFa(bool issofa)
        {
            s_m_isSitSoFa = issofa;
        }
        public static bool IsSitSoFa()
        {
            return s_m_isSitSoFa;
        }

        public static void SetIsToOtherScene(bool isto)
        {
            s_m_isToOtherScene = isto;
        }
        public static bool IsToOtherScene()
        {
            return s_m_isToOtherScene;
        }
        /// <summary>
        ///  是否第一次玩
        /// </summary>
        /// <returns></returns>
        public static bool IsFirstTimePlay()
        {
            // Exact comparison with 0, which only ReLoad sets, when no file exists. A later
            // GameQuit overwrites it with the session length.
            return DALPetInfo.LastGameHours == 0;
        }
        /// <summary>
        ///  设置不再是第一次玩
        /// </summary>
        public static void SetFirstTimePlayFalse()
        {
            // Any nonzero value ends first play. The change stays in memory, since LastGameHours
            // is not a saved key.
            DALPetInfo.LastGameHours = 1;
        }
        /// <summary>
        ///  加载
        /// </summary>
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
            // The default scene is looked up before the file is read, so it is set even when no
            // record exists.
            SceneChangerBehaviourScript.Init();
            s_m_defaultScene = SceneChangerBehaviourScript.GetSceneNameByHotSpotName("default_scene");
            LitJson.JsonData jd = DBJsonStorage.LoadConfig(FILE_PATH);
            // No record means first play: LastGameHours is zeroed for IsFirstTimePlay, and the
            // defaults are written out.
            if (jd == null)
            {
                DALPetInfo.LastGameHours = 0;
                Save();
            }
            else
            {
                // A missing key or a failed cast stops the remaining assignments, and the error is
                // only logged.
                try
                {
                    DALPetInfo.PetName = (string)jd["PetName"];

                    DALPetInfo.UseMusic = (bool)jd["UseMusic"];
                    DALPetInfo.UseSound = (bool)jd["UseSound"];
                    DALPetInfo.UseMessage = (bool)jd["UseMessage"];

                    // Parsed from the text that Save writes in the yyyy-MM-dd HH:mm:ss.fff
                    // pattern.
                    DALPetInfo.GameStartTime = DateTime.Parse((string)jd["GameStartTime"]);
                    DALPetInfo.LastGameQuitTime = DateTime.Parse((string)jd["LastGameQuitTime"]);

                    s_m_currentScene = (string)jd["currentScene"];
                    s_m_isSleeping = (bool)jd["isSleeping"];
                }
                catch (Exception e)
                {
                    GLConsole.Log(e);
                }
            }
        }
        /// <summary>
        ///  保存
        /// </summary>
        private static void Save()
        {
            // Returns at once after the first load. Otherwise it loads before writing, so an
            // unread file is not replaced by defaults.
            Load();
            LitJson.JsonData jd = new LitJson.JsonData();

            jd["PetName"] = DALPetInfo.PetName;

            jd["UseMusic"] = DALPetInfo.UseMusic;
            jd["UseSound"] = DALPetInfo.UseSound;
            jd["UseMessage"] = DALPetInfo.UseMessage;

            jd["GameStartTime"] = DALPetInfo.GameStartTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
            jd["LastGameQuitTime"] = DALPetInfo.LastGameQuitTime.ToString("yyyy-MM-dd HH:mm:ss.fff");

            jd["currentScene"] = s_m_currentScene;
            jd["isSleeping"] = s_m_isSleeping;

            DBJsonStorage.SaveConfig(FILE_PATH, jd);
        }
    }
}
