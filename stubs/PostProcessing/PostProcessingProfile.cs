// Stand-in for the post-processing package's profile asset (an opaque settings object here).
namespace UnityEngine.PostProcessing
{
    public class PostProcessingProfile : Object
    {
    }
}
