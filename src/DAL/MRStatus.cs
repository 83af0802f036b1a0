/*
 * Rows of the status table, parsed from Resources/json/status on the first GetList call, each
 * public field filled from the JSON key of the same name.
 */
using System.Collections.Generic;

namespace Model
{
    /// <summary>
    ///  Status table (json/status). Ratios are per minute.
    /// </summary>
    public class MRStatus
    {
        public string StatusID;
        public string StatusNameSID;
        public string StatusAboutSID;
        public float MinValue;
        public float MaxValue;
        public float AlertValue;
        public float DefaultValue;
        public float ExpEffectRatio;
        public float DecreaseRatio;
        public float IncreaseRatio;
        public List<string> StatusIDEffectList = new List<string>();

        /// <summary>
        /// Null until the first read; later calls share this one list, so a caller's edits show up
        /// everywhere.
        /// </summary>
        private static List<MRStatus> s_m_list = null;

        /// <summary>
        ///  All rows, read once.
        /// </summary>
        public static List<MRStatus> GetList()
        {
            return MRTable.Read(ref s_m_list, "status");
        }
    }
}
