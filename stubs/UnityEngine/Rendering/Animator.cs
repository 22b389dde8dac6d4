// Stands in for UnityEngine.Animator: no clips run; Play keeps the name of the state asked for and
// the time it starts from, and at once gives what that state's clip sets: the objects under the
// animator that it shows or hides (Sets, as the controller's clips held them).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [Serializable]
        public class ClipSet
        {
            public string State;
            // The object's path under the animator, and the active state the clip leaves it in.
            public string Path;
            public bool Active;
        }

        public List<ClipSet> Sets = new List<ClipSet>();

        [SerializeField] private string _stateName = "";
        [SerializeField] private float _normalizedTime;

        // layer -1 means the first layer that has the state; normalizedTime 0 restarts it, and
        // negative infinity (the default) carries on from where it is.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            _stateName = stateName;
            if (!float.IsNegativeInfinity(normalizedTime)) _normalizedTime = normalizedTime;
            foreach (var set in Sets)
                if (set.State == stateName) transform.Find(set.Path).gameObject.SetActive(set.Active);
        }
    }
}
