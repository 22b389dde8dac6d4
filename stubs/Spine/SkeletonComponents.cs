// Stand-in for spine-unity's skeleton components (namespace Spine.Unity): SkeletonAnimation (world
// space) and SkeletonGraphic (UI), their SkeletonDataAsset and the SpineEvent inspector attribute. Nothing is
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

    // What both skeleton components share: the settings, and an AnimationState that starts on
    // track 0 with the component's starting animation and advances while the component is on.
    public abstract class SkeletonComponent : MonoBehaviour, IAnimationStateComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public float timeScale = 1f;
        public bool freeze;
        // The names of the events the skeleton's animations hold (no skeleton data says them here);
        // each fires when an entry completes.
        public string[] eventNames = new string[0];

        protected AnimationState _state;

        protected abstract string StartingAnimation { get; }
        protected abstract bool StartingLoop { get; }

        public AnimationState AnimationState
        {
            get
            {
                if (_state == null) Initialize(false);
                return _state;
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
            _state.SetAnimation(0, string.IsNullOrEmpty(StartingAnimation) ? "animation" : StartingAnimation, StartingLoop);
        }

        internal void Advance(float deltaTime)
        {
            if (_state == null || freeze || !isActiveAndEnabled) return;
            _state.EventNames = eventNames;
            _state.Update(deltaTime * timeScale);
        }
    }

    public class SkeletonAnimation : SkeletonComponent
    {
        [SerializeField] private string _animationName;
        public bool loop;

        protected override string StartingAnimation { get { return _animationName; } }
        protected override bool StartingLoop { get { return loop; } }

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
    }

    public class SkeletonGraphic : SkeletonComponent
    {
        public string startingAnimation;
        public bool startingLoop;
        [SerializeField] private Color _color = Color.white;

        protected override string StartingAnimation { get { return startingAnimation; } }
        protected override bool StartingLoop { get { return startingLoop; } }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }

    // Advances every live skeleton component once a frame.
    internal static class SkeletonTicker
    {
        private static readonly List<SkeletonComponent> components = new List<SkeletonComponent>();
        private static bool hooked;

        public static void Add(SkeletonComponent component)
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
            SkeletonComponent[] current = components.ToArray();
            for (int i = 0; i < current.Length; i++)
            {
                SkeletonComponent component = current[i];
                if (component == null)
                {
                    components.Remove(component);
                    continue;
                }
                try
                {
                    component.Advance(deltaTime);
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

    // Marks a string field that names one of the skeleton's events (an editor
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
}
