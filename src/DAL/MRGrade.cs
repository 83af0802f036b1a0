using System.Collections.Generic;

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
            return MRTable.Read(ref s_m_list, "grade");
        }
    }
}
