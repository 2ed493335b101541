// Stand-in for the input package's engine-side tools hook (Rewired.Utils and Rewired.Utils.Interfaces).
namespace Rewired.Utils.Interfaces
{
    public interface IExternalTools
    {
        bool isEditorPaused { get; }

        void Destroy();
    }
}

namespace Rewired.Utils
{
    using Rewired.Utils.Interfaces;

    // No editor runs here, so it is never paused and holds nothing to release.
    public class ExternalTools : IExternalTools
    {
        public bool isEditorPaused
        {
            get { return false; }
        }

        public void Destroy()
        {
        }
    }
}
