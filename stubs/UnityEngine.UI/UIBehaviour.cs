// Stands in for UIBehaviour of Unity's UI package (not rebuilt): the MonoBehaviour base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }
}
