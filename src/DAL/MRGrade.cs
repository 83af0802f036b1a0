using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Model
{
    /// <summary>
    ///  Grade table (json/grade), in grade order. Exp is what the grade needs to go up.
    /// </summary>
    public class MRGrade
    {
        public string GradeId;
        public string GradeNameSID;
        public string GradeAboutSID;
        public int Exp;
        public string ResourceId;

        private static List<MRGrade> s_m_list = null;

        /// <summary>
        ///  All rows, read once.
        /// </summary>
        public static List<MRGrade> GetList()
        {
            if (s_m_list == null)
            {
                s_m_list = JsonMapper.ToObject<List<MRGrade>>(Resources.Load<TextAsset>("json/grade").text);
            }
            return s_m_list;
        }
    }
}
