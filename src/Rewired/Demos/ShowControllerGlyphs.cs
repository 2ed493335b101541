using UnityEngine;

namespace Rewired.Demos {
    using UnityEngine.UI;

    /// <summary>
    /// Shows the prompt for one action: the key name on a background for keyboard and mouse, or a
    /// glyph image for other controllers. Everything is hidden while displayed is false.
    /// </summary>
    public class ShowControllerGlyphs : MonoBehaviour {

        public bool displayed;
        public bool forceOverrideText;
        public string showGlyphHelpForAction;
        public string overrideText;

        public Image image;
        public Image bg;
        public Text keyText;
        public Text actionText;

        /// <summary>
        /// Runs every frame so the prompt follows whichever controller was used last.
        /// </summary>
        void Update() {
            if (displayed) {
                ShowGlyphs();
            } else {
                image.enabled = false;
                keyText.enabled = false;
                actionText.enabled = false;
                bg.enabled = false;
            }

        }

        void ShowGlyphs() {
            // The image, key text and background are set only once a mapping is found. Otherwise
            // they keep whatever state they had.
            actionText.enabled = true;
            Player player = ReInput.players.GetPlayer(0);

            // Get the last active controller. We'll use it to get the active action sets.
            // If you want multiple controllers, use player.controllers.Controllers to get an array of controllers,
            // then loop through them.

            Controller controller = player.controllers.GetLastActiveController();
            // Before any input has been made, the first joystick is used, or the keyboard if there
            // are no joysticks.
            if (controller == null) {
                // No active controller. See if there are any joysticks.
                if (player.controllers.joystickCount > 0) controller = player.controllers.Joysticks[0];
                else controller = player.controllers.Keyboard;
            }

            // Show the help for the requested action
            if (!string.IsNullOrEmpty(showGlyphHelpForAction)) {
                InputAction action = ReInput.mapping.GetAction(showGlyphHelpForAction);
                if (action != null) {
                    ShowGlyphHelp(player, controller, action);
                }
            }
        }

        /// <summary>
        /// Displays the controller glyphs bound to a specific controller and action
        /// </summary>
        /// <param name="controller">The controller to show glyphs for</param>
        /// <param name="action">The InputAction to show glyphs for</param>
        void ShowGlyphHelp(Player p, Controller controller, InputAction action) {
            if (p == null || controller == null || action == null) return;

            // Get the current action map and get the first ActionElementMap with this action
            ControllerType lookupType = controller.type;
            // A mouse user is shown the keyboard binding. The mouse map is searched only when the
            // keyboard has no binding for the action.
            if (lookupType == ControllerType.Mouse) lookupType = ControllerType.Keyboard;

            ActionElementMap aem = p.controllers.maps.GetFirstElementMapWithAction(lookupType, action.id, true);
            if (aem == null) {
                if (lookupType == ControllerType.Keyboard) {
                    aem = p.controllers.maps.GetFirstElementMapWithAction(ControllerType.Mouse, action.id, true);
                }
                if (aem == null) {
                    // Mapping not found
                    return;
                }
            }
            if (controller.type == ControllerType.Keyboard || controller.type == ControllerType.Mouse) {
                image.enabled = false;
                keyText.enabled = true;
                bg.enabled = true;
                if (forceOverrideText) {
                    keyText.text = overrideText;
                } else {
                    // aem is the keyboard binding, or the mouse one when the keyboard has none.
                    keyText.text = aem.elementIdentifierName;
                }
            } else {
                image.enabled = true;
                keyText.enabled = false;
                bg.enabled = false;
                // Get the glyph based on the Controller hardware type. This is used for joysticks;
                // other controllers have no glyph.
                Sprite glyph = controller is Joystick joystick ? ControllerGlyphs.GetGlyph(joystick.hardwareTypeGuid, aem.elementIdentifierId, aem.axisRange) : null;
                if (glyph == null) {
                    // Glyph not found
                    return;
                }
                image.sprite = glyph;
            }
        }
    }
}
