// Stand-in for the colour picker widget (CUIColorPicker): it shows the chosen colour in its result
// Image, which the game reads. The example's `pick` command chooses a colour through it.
using UnityEngine;
using UnityEngine.UI;

public class CUIColorPicker : MonoBehaviour
{
    public Image result;

    public void ApplyColor(Color color)
    {
        result.color = color;
    }
}
