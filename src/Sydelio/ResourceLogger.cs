/*
 * Wraps Resources.Load and Resources.LoadAll, returning exactly what they return and only adding a
 * log line: an error when a single asset is missing, a warning when a folder yields no assets.
 */
using UnityEngine;

namespace Sydelio
{
    /// <summary>
    /// Resources.Load and Resources.LoadAll that write to the log when nothing is found.
    /// </summary>
    public static class ResourceLogger
    {
        public static T Load<T>(string path) where T : Object
        {
            var resource = Resources.Load<T>(path);
            if (resource == null)
            {
                // For example, a missing Load<Sprite>("Icons/coin") logs "ResourceLogger: no
                // Sprite at Resources/Icons/coin".
                Debug.LogError("ResourceLogger: no " + typeof(T).Name + " at Resources/" + path);
            }
            return resource;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var resources = Resources.LoadAll<T>(path);
            if (resources == null || resources.Length == 0)
            {
                Debug.LogWarning("ResourceLogger: no " + typeof(T).Name + " in Resources/" + path);
            }
            return resources;
        }
    }
}
