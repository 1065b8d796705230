// Stand-in for Unity's UI module (UnityEngine.UI), not Unity itself: only the Text the game's scripts write.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";

        public Color color = Color.white;
    }
}
