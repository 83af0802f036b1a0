using System.Collections.Generic;

namespace Model
{
    /// <summary>
    ///  Level table (json/levelExp), in level order. Exp is what the level needs to go up.
    /// </summary>
    public class MRLevelExp
    {
        public int Exp;

        private static List<MRLevelExp> s_m_list = null;

        /// <summary>
        ///  All rows, read once.
        /// </summary>
        public static List<MRLevelExp> GetList()
        {
            return MRTable.Read(ref s_m_list, "levelExp");
        }
    }
}
