// Stands in for UnityEngine.Animator: no clips run; Play keeps the name of the state asked for and
// the time it starts from.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField] private string _stateName = "";
        [SerializeField] private float _normalizedTime;

        // layer -1 means the first layer that has the state; normalizedTime 0 restarts it, and
        // negative infinity (the default) carries on from where it is.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            _stateName = stateName;
            if (!float.IsNegativeInfinity(normalizedTime)) _normalizedTime = normalizedTime;
        }
    }
}
