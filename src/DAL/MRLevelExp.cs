using System.Collections.Generic;
using LitJson;
using UnityEngine;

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
            if (s_m_list == null)
            {
                s_m_list = JsonMapper.ToObject<List<MRLevelExp>>(Resources.Load<TextAsset>("json/levelExp").text);
            }
            return s_m_list;
        }
    }
}
