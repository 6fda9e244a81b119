// Stand-in for the Unity engine: the UI, video and scene-loading types that the scripts call.

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Image : Component { }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Component { public VideoClip clip; }
    public class VideoClip { public double length; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is replaced at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}
