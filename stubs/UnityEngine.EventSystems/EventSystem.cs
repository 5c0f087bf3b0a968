// Stand-in for UnityEngine.EventSystems.EventSystem (Unity's UI event system).
namespace UnityEngine.EventSystems
{
    public partial class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }


        protected virtual void OnEnable()
        {
            if (current == null) current = this;
        }

        protected virtual void OnDisable()
        {
            // Unlike Unity, no other enabled system becomes current.
            if (current == this) current = null;
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
    }
}
