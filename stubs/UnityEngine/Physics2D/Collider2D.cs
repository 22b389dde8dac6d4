// Stands in for UnityEngine.Collider2D, CircleCollider2D and BoxCollider2D: shapes in the world
// plane that Physics2D tests for trigger overlaps and casts. A circle's radius is scaled by the
// larger of the object's world x and y scale; a box is scaled per axis and, when the object is
// turned, stands for the upright box that holds it (as Unity's bounds do).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] private bool _isTrigger;
        [SerializeField] private Vector2 _offset;

        // The trigger pass starts with the first collider made.
        public Collider2D() { Physics2D.Hook(); }

        public bool isTrigger { get { return _isTrigger; } set { _isTrigger = value; } }
        public Vector2 offset { get { return _offset; } set { _offset = value; } }

        // The shape's centre in world space: the offset carried through the transform.
        internal Vector2 WorldCenter
        {
            get { return (Vector2)transform.TransformPoint(new Vector3(_offset.x, _offset.y, 0f)); }
        }

        internal virtual bool IsCircle { get { return false; } }
        internal virtual float WorldRadius { get { return 0f; } }

        // Half width and half height of the upright box that holds the shape in world space.
        internal virtual Vector2 WorldHalfExtents { get { return Vector2.zero; } }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] private float _radius = 0.5f;

        public float radius { get { return _radius; } set { _radius = value; } }

        internal override bool IsCircle { get { return true; } }

        internal override float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return _radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }

        internal override Vector2 WorldHalfExtents { get { float r = WorldRadius; return new Vector2(r, r); } }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 _size = Vector2.one;

        public Vector2 size { get { return _size; } set { _size = value; } }

        internal override Vector2 WorldHalfExtents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float hx = Mathf.Abs(_size.x * s.x) * 0.5f, hy = Mathf.Abs(_size.y * s.y) * 0.5f;
                float a = transform.eulerAngles.z * Mathf.Deg2Rad;
                float c = Mathf.Abs(Mathf.Cos(a)), n = Mathf.Abs(Mathf.Sin(a));
                return new Vector2(c * hx + n * hy, n * hx + c * hy);
            }
        }
    }
}
