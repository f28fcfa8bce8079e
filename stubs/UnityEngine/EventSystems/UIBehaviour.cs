// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour (plain engine replacement for this project).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Base of the UI components: the engine messages as protected virtual methods that subclasses
    /// override and chain with base calls.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
