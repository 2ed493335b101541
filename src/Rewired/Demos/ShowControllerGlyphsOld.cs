using UnityEngine;

namespace Rewired.Demos {
    using UnityEngine.UI;

    /// <summary>
    /// IMGUI version: draws the glyph and the action's descriptive name, for joysticks only.
    /// </summary>
    public class ShowControllerGlyphsOld : MonoBehaviour {

        public string showGlyphHelpForAction;

        /// <summary>
        /// OnGUI can run several times per frame (layout and repaint), and the lookup repeats on
        /// each call.
        /// </summary>
        void OnGUI() {
            ShowGlyphs();
        }

        void ShowGlyphs() {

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
            ActionElementMap aem = p.controllers.maps.GetFirstElementMapWithAction(controller, action.id, true);
            if (aem == null) {
                // Mapping not found
                return;
            }

            // Glyphs only work with joysticks

            if (controller.type != ControllerType.Joystick) return;

            // Get the glyph based on the Controller hardware type. This is used for joysticks.
            Sprite glyph = ControllerGlyphs.GetGlyph((controller as Joystick).hardwareTypeGuid, aem.elementIdentifierId, aem.axisRange);
            if (glyph == null) {
                // Glyph not found
                return;
            }

            // Display the glyph

            // This part normally would be done with Unity's UI system or Text Mesh Pro.
            // Here we're just using GUI to keep it simple.

            Rect glyphPosition = new Rect(0, 30, glyph.textureRect.width, glyph.textureRect.height);
            GUI.Label(new Rect(glyphPosition.x, glyphPosition.y + glyphPosition.height + 20, glyphPosition.width, glyphPosition.height), action.descriptiveName);
            GUI.DrawTexture(glyphPosition, glyph.texture);
        }

    }
}
