// Stand-in for TextMeshPro's UI text (TMPro.TextMeshProUGUI): holds the text; nothing is drawn.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
