// A stand-in for the Unity engine: there is no art and no prefab here. Resources.Load of a prefab
// gives a blank placeholder GameObject named after the path, which makes up the parts the game
// looks up (see GameObject); of any other asset type, a blank object of that type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object asset;
            if (!s_loaded.TryGetValue(key, out asset))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                if (type == typeof(GameObject))
                {
                    GameObject prefab = new GameObject(name, true);
                    prefab.m_isPlaceholder = true;
                    asset = prefab;
                }
                else
                {
                    asset = (Object)Activator.CreateInstance(type, true);
                    asset.name = name;
                }
                s_loaded[key] = asset;
            }
            return asset;
        }

        /// <summary>A sprite sheet, sliced as a 4x4 grid: sixteen blank sprites named after the path.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            T[] sheet = new T[16];
            for (int i = 0; i < sheet.Length; ++i)
            {
                sheet[i] = (T)Load(path + "_" + i, typeof(T));
            }
            return sheet;
        }

        internal static void Clear()
        {
            s_loaded.Clear();
        }
    }
}
