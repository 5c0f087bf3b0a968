// Stand-in for UnityEngine.Events (Unity engine): the UnityAction delegate that scene loading raises.
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
