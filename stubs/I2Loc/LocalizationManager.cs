// Stand-in for I2 Localization (I2.Loc.LocalizationManager): English text by term from the CSV in
// Resources/I2Terms ("Term,English" header, then term,English lines), read once.
using System.Collections.Generic;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static Dictionary<string, string> s_terms;

        /// <summary>The term's English text, or null for a term that is not there.</summary>
        public static string GetTermTranslation(string term)
        {
            if (s_terms == null) s_terms = CsvTable.Load("I2Terms");
            string text;
            return s_terms.TryGetValue(term, out text) ? text : null;
        }
    }
}
