// Stands in for UnityEngine.EventSystems.UIBehaviour: the MonoBehaviour base of the UI components,
// with Unity's overridable message methods (called by the engine by reflection) and IsActive.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected UIBehaviour() { }

        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        // True while the component is enabled and its object active in the hierarchy.
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}
