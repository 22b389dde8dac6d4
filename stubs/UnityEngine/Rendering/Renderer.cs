// Stands in for UnityEngine.Renderer and the renderers the code holds (SpriteRenderer,
// MeshRenderer, LineRenderer, TrailRenderer) and TextMesh. Nothing is drawn: each keeps the values
// the code sets, so later reads give them back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool _enabled = true;
        [SerializeField] private Material _sharedMaterial;
        private bool _ownMaterial;

        public bool enabled { get { return _enabled; } set { _enabled = value; } }

        public Material sharedMaterial
        {
            get { return _sharedMaterial; }
            set { _sharedMaterial = value; _ownMaterial = false; }
        }

        // As in Unity, the first read gives this renderer its own copy of the shared material (so
        // changing one renderer's colour leaves the other pooled clones alone); from then on the
        // copy is also its sharedMaterial, and a clone made by Instantiate starts from it.
        public Material material
        {
            get
            {
                if (!_ownMaterial || _sharedMaterial == null)
                {
                    var copy = _sharedMaterial != null ? new Material(_sharedMaterial) : new Material();
                    copy.name = (_sharedMaterial != null ? _sharedMaterial.name : "Default-Material") + " (Instance)";
                    _sharedMaterial = copy;
                    _ownMaterial = true;
                }
                return _sharedMaterial;
            }
            set { _sharedMaterial = value; _ownMaterial = true; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private Color _color = Color.white;

        public Sprite sprite { get { return _sprite; } set { _sprite = value; } }
        public Color color { get { return _color; } set { _color = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        [SerializeField] private List<Vector3> _positions = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 1f) };
        [SerializeField] private float _startWidth = 1f;

        // Growing keeps the old points and adds zeros; shrinking drops the last ones.
        public int positionCount
        {
            get { return _positions.Count; }
            set
            {
                if (value < 0) value = 0;
                while (_positions.Count < value) _positions.Add(Vector3.zero);
                if (_positions.Count > value) _positions.RemoveRange(value, _positions.Count - value);
            }
        }

        public float startWidth { get { return _startWidth; } set { _startWidth = value; } }

        // Unity ignores (and logs) an index outside 0..positionCount-1.
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= _positions.Count) { Debug.LogError("LineRenderer.SetPosition index out of bounds"); return; }
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= _positions.Count) { Debug.LogError("LineRenderer.GetPosition index out of bounds"); return Vector3.zero; }
            return _positions[index];
        }
    }

    public class TrailRenderer : Renderer
    {
        // Removes the trail's points; with nothing drawn there are none to remove.
        public void Clear() { }
    }

    public class TextMesh : Component
    {
        [SerializeField] private string _text = "";
        [SerializeField] private Color _color = Color.white;

        public string text { get { return _text; } set { _text = value; } }
        public Color color { get { return _color; } set { _color = value; } }
    }
}
