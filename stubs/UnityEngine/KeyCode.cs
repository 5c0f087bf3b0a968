// Stand-in for UnityEngine.KeyCode (Unity engine): the keys the scripts ask for, with Unity's values.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Space = 32,
    }
}
