using System.Collections.Generic;

namespace Model
{
    /// <summary>
    ///  Event table (json/event), keyed by EventStr "type:id"
    /// </summary>
    public class MREvent
    {
        public string EventStr;
        public int GiveCoins;
        public int GiveDiamonds;
        public int AddExpAccelorator;
        public List<string> OpenItem = new List<string>();
        public List<string> OpenItemType = new List<string>();
        public Dictionary<string, double> StatusEffectDict = new Dictionary<string, double>();

        private static List<MREvent> s_m_list = null;

        /// <summary>
        ///  All rows, read once.
        /// </summary>
        public static List<MREvent> GetList()
        {
            return MRTable.Read(ref s_m_list, "event");
        }
    }
}
