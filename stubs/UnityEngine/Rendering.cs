// Stand-in for UnityEngine.Canvas and Camera (Unity engine). Nothing is drawn: a Canvas only keeps
// its sorting, which the stand-in EventSystem uses to find the topmost graphic under a point.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace,
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }

    }

    /// <summary>A camera; nothing is drawn, Camera.main is the first active one in the scene.</summary>
    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.SceneObjects())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && go.activeInHierarchy) return c;
                }
                return null;
            }
        }
    }
}
