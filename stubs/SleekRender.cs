// Stand-in for the bloom post-processing pass (SleekRender.SleekRenderPostProcess): a camera
// behaviour that the settings toggle enables and disables; it draws nothing.
namespace SleekRender
{
    public class SleekRenderPostProcess : UnityEngine.MonoBehaviour { }
}
