// Stand-in for Unity's UI (namespace UnityEngine.UI): the two members that the game's scripts call.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Behaviour
    {
    }
}
