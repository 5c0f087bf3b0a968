// Stand-in for UnityEngine.Networking (Unity engine): the framework only imports the namespace.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
    }
}
