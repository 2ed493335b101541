// Stand-in for the post-processing package's camera behaviour (keeps which profile is in use).
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}
