using System.IO;
using LitJson;

namespace DB
{
    /// <summary>
    ///  Save files as JSON
    /// </summary>
    public static class DBJsonStorage
    {
        /// <summary>
        ///  Reads the JSON in the file; null when there is no file.
        /// </summary>
        public static JsonData LoadConfig(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            return JsonMapper.ToObject(File.ReadAllText(path));
        }

        /// <summary>
        ///  Writes data to the file, replacing it.
        /// </summary>
        public static void SaveConfig(string path, JsonData data)
        {
            File.WriteAllText(path, data.ToJson());
        }
    }
}
