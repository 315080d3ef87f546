// Stand-in for the Unity engine's UI, not the engine itself: a text that keeps what the scripts set.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color;
    }
}
