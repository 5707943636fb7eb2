// Stand-in for the Unity engine (UnityEngine.SceneManagement): src/ only names it in `using`, and a
// namespace exists for the compiler only with a type in it.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
