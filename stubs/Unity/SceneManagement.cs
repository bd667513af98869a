// Stand-in for Unity's UnityEngine.SceneManagement: src only imports the namespace, so it holds no public type.
namespace UnityEngine.SceneManagement
{
    // A namespace exists for `using` only while it holds a type.
    internal static class NamespaceMarker
    {
    }
}
