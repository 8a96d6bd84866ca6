// Stand-in for Unity's UI package (UnityEngine.UI): the text and image components the scripts set.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
    }
}
