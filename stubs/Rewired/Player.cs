// Stand-in for the input package's Player: reads the actions the host feeds in, through the enabled map categories.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Rewired
{
    public sealed class Player
    {
        internal Player(int id, string name)
        {
            this.id = id;
            this.name = name;
            descriptiveName = "Player " + id;
            controllers = new ControllerHelper();
        }

        public int id { get; private set; }

        public string name { get; private set; }

        public string descriptiveName { get; private set; }

        public bool isPlaying
        {
            // Always true in this stub, whereas Rewired's isPlaying is a per-player setting that
            // can be turned off.
            get { return true; }
        }

        public ControllerHelper controllers { get; private set; }

        // Answers for an action only when it is declared and one of its categories is enabled.
        static ActionState Live(string actionName)
        {
            ActionDef def = InputState.Find(actionName);
            if (def == null || !InputState.IsActive(def))
                return null;
            return InputState.State(actionName, false);
        }

        static string NameOf(int actionId)
        {
            ActionDef def = InputState.Find(actionId);
            return def != null ? def.action.name : null;
        }

        public bool GetButton(string actionName)
        {
            ActionState s = Live(actionName);
            return s != null && s.Positive;
        }

        // Press() counts as a fresh press even if the button was already down last frame.
        public bool GetButtonDown(string actionName)
        {
            ActionState s = Live(actionName);
            return s != null && (s.pressed || (s.Positive && !s.prevPositive));
        }

        public bool GetButtonUp(string actionName)
        {
            ActionState s = Live(actionName);
            return s != null && !s.Positive && s.prevPositive;
        }

        public bool GetNegativeButton(string actionName)
        {
            // Only a negative axis value counts here; a held or pressed action is never negative.
            // In Rewired, an element such as a key can also be bound to an action's negative side.
            ActionState s = Live(actionName);
            return s != null && s.Negative;
        }

        public bool GetNegativeButtonDown(string actionName)
        {
            ActionState s = Live(actionName);
            return s != null && s.Negative && !s.prevNegative;
        }

        public bool GetNegativeButtonUp(string actionName)
        {
            ActionState s = Live(actionName);
            return s != null && !s.Negative && s.prevNegative;
        }

        // The set axis value, or 1 while the action is pressed or held as a button; unscaled.
        public float GetAxisRaw(string actionName)
        {
            ActionState s = Live(actionName);
            if (s == null)
                return 0f;
            if (s.axis != 0f)
                return s.axis;
            return s.held || s.pressed ? 1f : 0f;
        }

        // Mouse XY axes are scaled by the behaviour's mouse sensitivity unless a joystick was
        // last active; with a joystick last active, axes are scaled by the joystick sensitivity.
        public float GetAxis(string actionName)
        {
            // Rewired picks the sensitivity by the controller each value came from, not by the
            // last active one. Here the digital and other-mouse-axis sensitivities are never read.
            // With a joystick last active, even a mouse axis is scaled by the joystick
            // sensitivity.
            float raw = GetAxisRaw(actionName);
            if (raw == 0f)
                return 0f;
            ActionDef def = InputState.Find(actionName);
            if (InputState.LastIsJoystick)
                return raw * InputState.behavior.joystickAxisSensitivity;
            if (def.keyIsMouseXY)
                return raw * InputState.behavior.mouseXYAxisSensitivity;
            return raw;
        }

        // Relative for an action bound to a mouse XY axis while no joystick is last active.
        public AxisCoordinateMode GetAxisCoordinateMode(string actionName)
        {
            ActionDef def = InputState.Find(actionName);
            if (def != null && def.keyIsMouseXY && !InputState.LastIsJoystick)
                return AxisCoordinateMode.Relative;
            return AxisCoordinateMode.Absolute;
        }

        public bool GetButton(int actionId)
        {
            return GetButton(NameOf(actionId));
        }

        public bool GetButtonDown(int actionId)
        {
            return GetButtonDown(NameOf(actionId));
        }

        public bool GetButtonUp(int actionId)
        {
            return GetButtonUp(NameOf(actionId));
        }

        public bool GetNegativeButtonDown(int actionId)
        {
            return GetNegativeButtonDown(NameOf(actionId));
        }

        public float GetAxis(int actionId)
        {
            return GetAxis(NameOf(actionId));
        }

        public float GetAxisRaw(int actionId)
        {
            return GetAxisRaw(NameOf(actionId));
        }

        public AxisCoordinateMode GetAxisCoordinateMode(int actionId)
        {
            return GetAxisCoordinateMode(NameOf(actionId));
        }

        public sealed class ControllerHelper
        {
            internal ControllerHelper()
            {
                maps = new MapHelper();
            }

            public MapHelper maps { get; private set; }

            public Keyboard Keyboard
            {
                get { return InputState.keyboard; }
            }

            public Mouse Mouse
            {
                get { return InputState.mouse; }
            }

            /// <summary>
            /// Both this and hasMouse are always true here, whereas Rewired reports whether that
            /// device is assigned to this player.
            /// </summary>
            public bool hasKeyboard
            {
                get { return true; }
            }

            public bool hasMouse
            {
                get { return true; }
            }

            public int joystickCount
            {
                get { return InputState.joysticks.Count; }
            }

            public IList<Joystick> Joysticks
            {
                get { return new ReadOnlyCollection<Joystick>(InputState.joysticks); }
            }

            // Null until the host names a last active controller.
            public Controller GetLastActiveController()
            {
                return InputState.lastActive;
            }

            public sealed class MapHelper
            {
                internal MapHelper()
                {
                }

                public void SetMapsEnabled(bool state, string categoryName)
                {
                    InputState.SetCategoryEnabled(categoryName, state);
                }

                public void SetMapsEnabled(bool state, int categoryId)
                {
                    if (categoryId >= 0 && categoryId < InputState.categoryNames.Count)
                        InputState.SetCategoryEnabled(InputState.categoryNames[categoryId], state);
                }

                public void SetAllMapsEnabled(bool state)
                {
                    foreach (string c in InputState.categoryNames)
                        InputState.SetCategoryEnabled(c, state);
                }

                // The player has one behaviour, id 0 ("Default").
                public InputBehavior GetInputBehavior(int inputBehaviorId)
                {
                    return inputBehaviorId == 0 ? InputState.behavior : null;
                }

                public InputBehavior GetInputBehavior(string name)
                {
                    return name == InputState.behavior.name ? InputState.behavior : null;
                }

                public ActionElementMap GetFirstElementMapWithAction(ControllerType controllerType, int actionId, bool skipDisabledMaps)
                {
                    return InputState.FirstMap(InputState.Find(actionId), controllerType, skipDisabledMaps, false);
                }

                public ActionElementMap GetFirstElementMapWithAction(ControllerType controllerType, string actionName, bool skipDisabledMaps)
                {
                    return InputState.FirstMap(InputState.Find(actionName), controllerType, skipDisabledMaps, false);
                }

                public ActionElementMap GetFirstElementMapWithAction(Controller controller, int actionId, bool skipDisabledMaps)
                {
                    if (controller == null)
                        return null;
                    // Only the controller's type is used, so every joystick answers with the same
                    // maps. Rewired searches the maps of the given controller itself.
                    return GetFirstElementMapWithAction(controller.type, actionId, skipDisabledMaps);
                }

                public ActionElementMap GetFirstElementMapWithAction(Controller controller, string actionName, bool skipDisabledMaps)
                {
                    if (controller == null)
                        return null;
                    return GetFirstElementMapWithAction(controller.type, actionName, skipDisabledMaps);
                }

                public ActionElementMap GetFirstButtonMapWithAction(ControllerType controllerType, int actionId, bool skipDisabledMaps)
                {
                    return InputState.FirstMap(InputState.Find(actionId), controllerType, skipDisabledMaps, true);
                }

                public ActionElementMap GetFirstButtonMapWithAction(ControllerType controllerType, string actionName, bool skipDisabledMaps)
                {
                    return InputState.FirstMap(InputState.Find(actionName), controllerType, skipDisabledMaps, true);
                }

                public ActionElementMap GetFirstButtonMapWithAction(Controller controller, int actionId, bool skipDisabledMaps)
                {
                    if (controller == null)
                        return null;
                    return GetFirstButtonMapWithAction(controller.type, actionId, skipDisabledMaps);
                }

                public ActionElementMap GetFirstButtonMapWithAction(Controller controller, string actionName, bool skipDisabledMaps)
                {
                    if (controller == null)
                        return null;
                    return GetFirstButtonMapWithAction(controller.type, actionName, skipDisabledMaps);
                }
            }
        }
    }
}
