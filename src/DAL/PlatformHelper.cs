using UnityEngine;

namespace DB
{
    /// <summary>
    ///  Platform paths
    /// </summary>
    public static class PlatformHelper
    {
        /// <summary>
        ///  Folder for the save files (Application.persistentDataPath)
        /// </summary>
        public static string PersistenceDataPath()
        {
            return Application.persistentDataPath;
        }
    }
}
