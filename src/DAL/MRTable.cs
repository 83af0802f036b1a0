using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Model
{
    /// <summary>
    ///  Reads a read-only table, the rows of a JSON file under Resources/json, once.
    /// </summary>
    internal static class MRTable
    {
        public static List<T> Read<T>(ref List<T> list, string name)
        {
            if (list == null)
            {
                list = JsonMapper.ToObject<List<T>>(Resources.Load<TextAsset>("json/" + name).text);
            }
            return list;
        }
    }
}
