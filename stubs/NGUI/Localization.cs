// Stand-in for NGUI's Localization: English text by key from the CSV in Resources/Localization, and
// the small CSV reader it shares with I2 Localization's stand-in.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    static Dictionary<string, string> s_table;

    /// <summary>The key's English text, or the key itself when it has none.</summary>
    public static string Get(string key)
    {
        if (s_table == null) s_table = CsvTable.Load("Localization");
        string value;
        return s_table.TryGetValue(key, out value) ? value : key;
    }
}

/// <summary>Reads a two-column CSV TextAsset from Resources (a header line, then key,value lines; a
/// field may be in double quotes, with "" for a quote) into a table; empty when there is no asset.</summary>
internal static class CsvTable
{
    internal static Dictionary<string, string> Load(string resource)
    {
        Dictionary<string, string> table = new Dictionary<string, string>();
        TextAsset asset = Resources.Load<TextAsset>(resource);
        if (asset == null) return table;
        string[] lines = asset.text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            List<string> fields = Fields(lines[i].TrimEnd('\r'));
            if (fields.Count >= 2) table[fields[0]] = fields[1];
        }
        return table;
    }

    static List<string> Fields(string line)
    {
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"') { field.Append('"'); i++; }
            else if (c == '"') quoted = !quoted;
            else if (c == ',' && !quoted) { fields.Add(field.ToString()); field.Clear(); }
            else field.Append(c);
        }
        fields.Add(field.ToString());
        return fields;
    }
}
