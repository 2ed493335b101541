// Stand-in host side for the input package: tests and the example declare actions and feed input here.
using System;

namespace Rewired
{
    // Input fed here is seen by the next frame that runs and cleared at that frame's end (Hold
    // lasts until released). Everything but declared actions resets when the world resets.
    public static class InputHost
    {
        // keyName: the keyboard key's name (names holding "Mouse" bind a mouse element instead);
        // category: null gives "UI" for names starting with "UI", else "Default"; a comma list
        // ("Default,UI") puts the action in several categories. Declaring again adds categories.
        public static InputAction DeclareAction(string name, string keyName, string category = null, string joystickElement = null)
        {
            InputState.Touch();
            return InputState.Declare(name, keyName, category, joystickElement).action;
        }

        // Down and held for the next frame only.
        public static void Press(string action)
        {
            StateOf(action).pressed = true;
        }

        // Held from the next frame until released.
        public static void Hold(string action, bool held)
        {
            StateOf(action).held = held;
        }

        // Axis value for the next frame; positive counts as the button, negative as the negative button.
        public static void SetAxis(string action, float value)
        {
            StateOf(action).axis = value;
        }

        // Joystick connects the stand-in gamepad if none is connected.
        public static void SetLastActiveController(ControllerType type)
        {
            InputState.Touch();
            InputState.SetLastActive(type);
        }

        public static bool IsMapEnabled(string category)
        {
            InputState.Touch();
            return InputState.IsCategoryEnabled(category);
        }

        static ActionState StateOf(string action)
        {
            InputState.Touch();
            if (InputState.Find(action) == null)
                throw new InvalidOperationException("Input action '" + action + "' was never declared (InputHost.DeclareAction).");
            return InputState.State(action, true);
        }
    }
}
