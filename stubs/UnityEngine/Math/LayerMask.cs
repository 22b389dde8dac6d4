// Stands in for Unity's LayerMask: a bit mask of layers that converts to and from int.
// Layer names are Unity's built-in ones; the game's own layers are not known here.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        [JsonProperty("value")] int m_Mask;

        static readonly string[] builtInNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        [JsonIgnore] public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask mask; mask.m_Mask = intVal; return mask; }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < builtInNames.Length; i++)
                if (builtInNames[i].Length > 0 && builtInNames[i] == layerName) return i;
            return -1;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < builtInNames.Length ? builtInNames[layer] : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
