// Stand-in for Unity's UI text, the post-processing stack (it renders nothing) and Unity Ads (it shows nothing).
namespace UnityEngine.UI {
    public class Text : Component {
        public string text = string.Empty;
    }
}

namespace UnityEngine.PostProcessing {
    public class PostProcessingProfile : Object { }

    public class PostProcessingBehaviour : MonoBehaviour {
        public PostProcessingProfile profile;
    }
}

namespace UnityEngine.Advertisements {
    public static class Advertisement {
        public static int shown;

        public static void Show() {
            shown++;
            Debug.Log("Advertisement shown");
        }
    }
}

// Score.cs imports this namespace and uses nothing in it.
namespace UnityEngine.SceneManagement {
    public static class SceneManager { }
}
