// Stand-in for the input package's InputManager_Base: waking it readies ReInput with the detected platform.
using Rewired.Platforms;
using Rewired.Utils.Interfaces;
using UnityEngine;

namespace Rewired
{
    public abstract class InputManager_Base : MonoBehaviour
    {
        protected EditorPlatform editorPlatform;
        protected Platform platform;
        protected WebplayerPlatform webplayerPlatform;
        protected bool isEditor;

        IExternalTools externalTools;

        protected InputManager_Base()
        {
        }

        // A second manager waking while another is live leaves ReInput to the first.
        protected virtual void Awake()
        {
            if (InputState.owner != null && InputState.owner != this)
            {
                Debug.LogWarning("Rewired: another InputManager is already running; this one stays idle.");
                return;
            }
            DetectPlatform();
            CheckRecompile();
            externalTools = GetExternalTools();
            InputState.owner = this;
            InputState.platform = platform;
            InputState.ready = true;
        }

        protected virtual void OnDestroy()
        {
            if (ReferenceEquals(InputState.owner, this))
            {
                if (externalTools != null)
                    externalTools.Destroy();
                InputState.owner = null;
                InputState.ready = false;
            }
        }

        protected abstract void DetectPlatform();

        protected abstract void CheckRecompile();

        protected abstract IExternalTools GetExternalTools();
    }
}
