// Stand-in for spine-unity's skeleton components (namespace Spine.Unity): SkeletonAnimation (world
// space) and SkeletonGraphic (UI), their SkeletonDataAsset and the inspector attributes. Nothing is
// drawn and there is no skeleton data: each component keeps its settings and an AnimationState that
// advances on the frame loop (UnityEngine.Host.Tick, by Time.deltaTime) while the component is active
// and enabled. Initialize starts the starting animation on track 0; with no name set (the scene set
// one in the inspector) it plays an entry named "animation".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public interface IAnimationStateComponent
    {
        AnimationState AnimationState { get; }
    }

    public class SkeletonDataAsset : UnityEngine.Object
    {
        public SkeletonDataAsset() { }
    }

    public class SkeletonAnimation : MonoBehaviour, IAnimationStateComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        [SerializeField] private string _animationName;
        public bool loop;
        public float timeScale = 1f;
        public bool freeze;
        // The names of the events the skeleton's animations hold (no skeleton data says them here);
        // each fires when an entry completes.
        public string[] eventNames = new string[0];

        private AnimationState _state;

        public AnimationState AnimationState
        {
            get
            {
                if (_state == null) Initialize(false);
                return _state;
            }
        }

        public string AnimationName
        {
            get { return _animationName; }
            set
            {
                _animationName = value;
                if (_state == null) return;
                if (string.IsNullOrEmpty(value)) _state.ClearTrack(0);
                else _state.SetAnimation(0, value, loop);
            }
        }

        private void Awake()
        {
            Initialize(false);
        }

        public void Initialize(bool overwrite)
        {
            if (_state != null && !overwrite) return;
            _state = new AnimationState();
            _state.EventNames = eventNames;
            SkeletonTicker.Add(this);
            _state.SetAnimation(0, string.IsNullOrEmpty(_animationName) ? "animation" : _animationName, loop);
        }

        internal void Advance(float deltaTime)
        {
            if (_state == null || freeze || !isActiveAndEnabled) return;
            _state.EventNames = eventNames;
            _state.Update(deltaTime * timeScale);
        }
    }

    public class SkeletonGraphic : MonoBehaviour, IAnimationStateComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        public bool freeze;
        [SerializeField] private Color _color = Color.white;
        // The names of the events the skeleton's animations hold (no skeleton data says them here);
        // each fires when an entry completes.
        public string[] eventNames = new string[0];

        private AnimationState _state;

        public AnimationState AnimationState
        {
            get
            {
                if (_state == null) Initialize(false);
                return _state;
            }
        }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        private void Awake()
        {
            Initialize(false);
        }

        public void Initialize(bool overwrite)
        {
            if (_state != null && !overwrite) return;
            _state = new AnimationState();
            _state.EventNames = eventNames;
            SkeletonTicker.Add(this);
            _state.SetAnimation(0, string.IsNullOrEmpty(startingAnimation) ? "animation" : startingAnimation, startingLoop);
        }

        internal void Advance(float deltaTime)
        {
            if (_state == null || freeze || !isActiveAndEnabled) return;
            _state.EventNames = eventNames;
            _state.Update(deltaTime * timeScale);
        }
    }

    // Advances every live skeleton component once a frame.
    internal static class SkeletonTicker
    {
        private static readonly List<MonoBehaviour> components = new List<MonoBehaviour>();
        private static bool hooked;

        public static void Add(MonoBehaviour component)
        {
            if (!hooked)
            {
                Host.Tick += Tick;
                hooked = true;
            }
            if (!components.Contains(component)) components.Add(component);
        }

        private static void Tick()
        {
            float deltaTime = Time.deltaTime;
            MonoBehaviour[] current = components.ToArray();
            for (int i = 0; i < current.Length; i++)
            {
                MonoBehaviour component = current[i];
                if (component == null)
                {
                    components.Remove(component);
                    continue;
                }
                try
                {
                    SkeletonAnimation animation = component as SkeletonAnimation;
                    if (animation != null) animation.Advance(deltaTime);
                    SkeletonGraphic graphic = component as SkeletonGraphic;
                    if (graphic != null) graphic.Advance(deltaTime);
                }
                catch (Exception e)
                {
                    // A listener's exception is logged as Unity logs it; the other skeletons go on.
                    Host.Exceptions.Add(e);
                    Debug.LogException(e);
                }
            }
        }
    }

    // Marks a string field that names one of the skeleton's events, animations or skins (an editor
    // picker in Unity; nothing here).
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class SpineEvent : Attribute
    {
        public string startsWith;
        public string dataField;

        public SpineEvent(string startsWith = "", string dataField = "")
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class SpineAnimation : Attribute
    {
        public string startsWith;
        public string dataField;

        public SpineAnimation(string startsWith = "", string dataField = "")
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class SpineSkin : Attribute
    {
        public string startsWith;
        public string dataField;

        public SpineSkin(string startsWith = "", string dataField = "")
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
        }
    }
}
