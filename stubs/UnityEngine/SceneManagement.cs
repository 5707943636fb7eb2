// Stand-in for the Unity engine (UnityEngine.SceneManagement): the one scene the host builds.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = "Main" };
    }
}
