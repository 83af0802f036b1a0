using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace DAL
{
    /// <summary>
    ///  Resources by id, through the table json/resource (id -> path under Resources)
    /// </summary>
    public static class ResourceMgr
    {
        private static bool s_m_isloaded = false;
        private static Dictionary<string, string> s_m_path_dict = new Dictionary<string, string>();

        /// <summary>
        ///  Reads the resource table once.
        /// </summary>
        public static void Load()
        {
            if (s_m_isloaded)
            {
                return;
            }
            s_m_isloaded = true;
            TextAsset ta = Resources.Load<TextAsset>("json/resource");
            s_m_path_dict = JsonMapper.ToObject<Dictionary<string, string>>(ta.text);
        }

        /// <summary>
        ///  The prefab of this id; null when unknown.
        /// </summary>
        public static GameObject GetResourceById(string id)
        {
            string path = GetPath(id);
            if (path == null)
            {
                return null;
            }
            return Resources.Load<GameObject>(path);
        }

        /// <summary>
        ///  The sound of this id; null when unknown.
        /// </summary>
        public static AudioClip GetAudioById(string id)
        {
            string path = GetPath(id);
            if (path == null)
            {
                return null;
            }
            return Resources.Load<AudioClip>(path);
        }

        private static string GetPath(string id)
        {
            Load();
            string path;
            if (id == null || !s_m_path_dict.TryGetValue(id, out path))
            {
                return null;
            }
            return path;
        }
    }
}
