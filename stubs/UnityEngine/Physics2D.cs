// Stand-in for the engine's 2D physics: the types its collision messages carry.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }
}
