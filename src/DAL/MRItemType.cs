using System.Collections.Generic;

namespace Model
{
    /// <summary>
    ///  Item type table (json/itemType). A type whose parent id is its own id is a root.
    /// </summary>
    public class MRItemType
    {
        public string ItemTypeId;
        public string ItemTypeNameSID;
        public string ItemTypeAboutSID;
        public string ParentItemTypeId;
        public int UnlockLevel;
        public int UnlockCoins;
        public int UnlockDiamonds;

        private static List<MRItemType> s_m_list = null;

        /// <summary>
        ///  All rows, read once.
        /// </summary>
        public static List<MRItemType> GetList()
        {
            return MRTable.Read(ref s_m_list, "itemType");
        }
    }
}
