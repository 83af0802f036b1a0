using System.Collections.Generic;
using DB;
using LitJson;

namespace Model
{
    /// <summary>
    ///  Saved state of the items, all in one file, read again on each call
    /// </summary>
    public class MWPetItem
    {
        public string ItemId;
        public bool IsUnlocked;
        public bool IsNewUnlocked;
        public bool IsActive;
        public int BoughtCount;

        /// <summary>
        ///  Save file: a JSON array of records.
        /// </summary>
        private static string FILE_PATH = PlatformHelper.PersistenceDataPath() + "/pi";

        /// <summary>
        ///  All saved records; empty when there is no file.
        /// </summary>
        public static List<MWPetItem> GetList()
        {
            List<MWPetItem> list = new List<MWPetItem>();
            JsonData jd = DBJsonStorage.LoadConfig(FILE_PATH);
            if (jd == null)
            {
                return list;
            }
            for (int i = 0; i < jd.Count; i++)
            {
                MWPetItem o = new MWPetItem();
                o.ItemId = (string)jd[i]["ItemId"];
                o.IsUnlocked = (bool)jd[i]["IsUnlocked"];
                o.IsNewUnlocked = (bool)jd[i]["IsNewUnlocked"];
                o.IsActive = (bool)jd[i]["IsActive"];
                o.BoughtCount = (int)jd[i]["BoughtCount"];
                list.Add(o);
            }
            return list;
        }

        /// <summary>
        ///  Adds or replaces the record of this item.
        /// </summary>
        public static void Save(string itemId, bool isUnlocked, bool isNewUnlocked, bool isActive, int boughtCount)
        {
            List<MWPetItem> list = GetList();
            MWPetItem o = list.Find(x => x.ItemId == itemId);
            if (o == null)
            {
                o = new MWPetItem();
                o.ItemId = itemId;
                list.Add(o);
            }
            o.IsUnlocked = isUnlocked;
            o.IsNewUnlocked = isNewUnlocked;
            o.IsActive = isActive;
            o.BoughtCount = boughtCount;
            Write(list);
        }

        /// <summary>
        ///  Removes the record of this item.
        /// </summary>
        public static void Delete(string itemId)
        {
            List<MWPetItem> list = GetList();
            list.RemoveAll(x => x.ItemId == itemId);
            Write(list);
        }

        private static void Write(List<MWPetItem> list)
        {
            JsonData jd = new JsonData();
            jd.SetJsonType(JsonType.Array);
            foreach (MWPetItem o in list)
            {
                JsonData r = new JsonData();
                r["ItemId"] = o.ItemId;
                r["IsUnlocked"] = o.IsUnlocked;
                r["IsNewUnlocked"] = o.IsNewUnlocked;
                r["IsActive"] = o.IsActive;
                r["BoughtCount"] = o.BoughtCount;
                jd.Add(r);
            }
            DBJsonStorage.SaveConfig(FILE_PATH, jd);
        }
    }
}
