/*
 * Rewired input manager subclass that supplies platform hooks. DetectPlatform writes default
 * editor, webplayer and editor-flag values and then reports Windows whatever the device.
 * CheckRecompile does nothing, and GetExternalTools returns a new ExternalTools on each call.
 * CheckDeviceName tests a regular expression against the device name and model.
 */
namespace Rewired {
    using System.ComponentModel;
    using System.Text.RegularExpressions;
    using Rewired.Platforms;
    using Rewired.Utils;
    using Rewired.Utils.Interfaces;

    /*\
     *
     * [Internal Documentation]
     *
     * Initializes and Manages the Rewired Input System.
     *
    \*/

    /// <summary>
    /// Initializes and manages the Rewired Input System.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class InputManager : InputManager_Base {

        public InputManager()
            : base() {
        }

        protected override void DetectPlatform() {

            #region Default

            editorPlatform = EditorPlatform.None;
            platform = Platform.Unknown;
            webplayerPlatform = WebplayerPlatform.None;

            isEditor = false;

            string deviceName = UnityEngine.SystemInfo.deviceName ?? string.Empty;
            string deviceModel = UnityEngine.SystemInfo.deviceModel ?? string.Empty;
            platform = Platform.Windows;

            #endregion
        }

        protected override void CheckRecompile() {
            
        }

        protected override IExternalTools GetExternalTools() {
            return new ExternalTools();
        }

        /// <summary>
        /// Case-insensitive regular-expression match that is true if either string matches; for
        /// example, pattern "pad" matches a model named "GamePad".
        /// </summary>
        private bool CheckDeviceName(string searchPattern, string deviceName, string deviceModel) {
            return Regex.IsMatch(deviceName, searchPattern, RegexOptions.IgnoreCase) ||
                   Regex.IsMatch(deviceModel, searchPattern, RegexOptions.IgnoreCase);
        }
    }
}
