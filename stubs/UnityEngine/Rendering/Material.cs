// Stands in for UnityEngine.Material: keeps the colour and the per-property texture offsets that
// the code sets (e.g. a scrolling background's "_MainTex" offset). No shader runs.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] private Color _color = Color.white;
        private Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        public Material() { }

        // As in Unity, a copy of another material with the same values.
        public Material(Material source)
        {
            name = source.name;
            _color = source._color;
            _offsets = new Dictionary<string, Vector2>(source._offsets);
        }

        public Color color { get { return _color; } set { _color = value; } }

        public void SetTextureOffset(string name, Vector2 value) { _offsets[name] = value; }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 v;
            return _offsets.TryGetValue(name, out v) ? v : Vector2.zero;
        }
    }
}
