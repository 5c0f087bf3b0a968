// Stand-in for UnityEngine.UI.GraphicRaycaster (Unity UI): marks a Canvas whose graphics take
// pointer raycasts.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
    }
}
