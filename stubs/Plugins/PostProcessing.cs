// Stand-in for the PostProcessing package (not the real package): the game only turns it on and off.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour { }
}
