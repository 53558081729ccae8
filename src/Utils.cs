using UnityEngine;

namespace Rooster
{
    public static class Utils
    {
        /// <summary>keep holds the instantiated copy across scene loads.</summary>
        public static GameObject LoadPrefab(string name, bool instantiate, bool keep)
        {
            GameObject prefab = Resources.Load<GameObject>(name);
            if (!instantiate)
            {
                return prefab;
            }
            GameObject go = Object.Instantiate(prefab);
            if (keep)
            {
                Object.DontDestroyOnLoad(go);
            }
            return go;
        }
    }
}
