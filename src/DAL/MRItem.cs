/*
 * Rows of the item table, parsed from Resources/json/item on the first GetList call, each public
 * field taken from the same-named JSON key.
 */
using System.Collections.Generic;

namespace Model
{
    /// <summary>
    ///  Item table (json/item)
    /// </summary>
    public class MRItem
    {
        public string ItemId;
        public string ItemTypeId;
        public string ItemNameSID;
        public string ItemAboutSID;
        public string ResourceId;
        public int UnlockLevel;
        public int UnlockCoins;
        public int UnlockDiamonds;
        public int ExpAcceloratorPoint;
        public int UpgradeSeconds;
        public int Flag;
        public List<string> LowItemIdList = new List<string>();

        /// <summary>
        /// Null until the first read; every caller then shares this one list.
        /// </summary>
        private static List<MRItem> s_m_list = null;

        /// <summary>
        ///  All rows, read once.
        /// </summary>
        public static List<MRItem> GetList()
        {
            return MRTable.Read(ref s_m_list, "item");
        }
    }
}
