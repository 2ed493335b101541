// Stand-in for the input package's internal state: declared actions, what is pressed, map categories, controllers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    // One declared action and its bindings.
    internal sealed class ActionDef
    {
        public InputAction action;
        public string keyName;
        public string joystickElement;
        public readonly List<string> categories = new List<string>();
        public bool keyIsMouse;
        public bool keyIsMouseXY;
        public readonly List<ActionElementMap> keyboardMaps = new List<ActionElementMap>();
        public readonly List<ActionElementMap> mouseMaps = new List<ActionElementMap>();
        public readonly List<ActionElementMap> joystickMaps = new List<ActionElementMap>();
    }

    // Per-frame state of one action.
    internal sealed class ActionState
    {
        public bool held;
        public bool pressed;
        public float axis;
        public bool prevPositive;
        public bool prevNegative;

        public bool Positive
        {
            get { return held || pressed || axis > 0f; }
        }

        public bool Negative
        {
            get { return axis < 0f; }
        }
    }

    internal static class InputState
    {
        // The stand-in gamepad's hardware type.
        public static readonly Guid GamepadGuid = new Guid("5f0c2a1e-7b3d-4c8e-9a61-2d4f8b0e6c17");

        public static readonly Dictionary<string, ActionDef> actionsByName = new Dictionary<string, ActionDef>();
        public static readonly List<ActionDef> actions = new List<ActionDef>();
        public static readonly Dictionary<string, ActionState> states = new Dictionary<string, ActionState>();
        public static readonly List<string> categoryNames = new List<string> { "Default", "UI" };
        public static readonly HashSet<string> disabledCategories = new HashSet<string>();

        public static readonly Keyboard keyboard = new Keyboard();
        public static readonly Mouse mouse = new Mouse();
        public static readonly List<Joystick> joysticks = new List<Joystick>();
        public static Controller lastActive;

        public static InputBehavior behavior = new InputBehavior(0, "Default");
        public static InputManager_Base owner;
        public static bool ready;
        public static Rewired.Platforms.Platform platform;
        public static Player player;

        static readonly Dictionary<string, int>[] elementIds =
        {
            new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase),
            new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase),
            new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase),
        };
        static int nextElementMapId;

        static InputState()
        {
            player = new Player(0, "Player0");
            Host.FrameEnded += EndFrame;
            Host.WorldReset += Reset;
        }

        // Makes sure the static constructor (and so the frame hooks) has run.
        public static void Touch()
        {
        }

        static void EndFrame()
        {
            foreach (ActionState s in states.Values)
            {
                s.prevPositive = s.Positive;
                s.prevNegative = s.Negative;
                s.pressed = false;
                s.axis = 0f;
            }
        }

        // Everything but the declared actions goes back to the start.
        static void Reset()
        {
            states.Clear();
            disabledCategories.Clear();
            joysticks.Clear();
            lastActive = null;
            behavior = new InputBehavior(0, "Default");
            owner = null;
            ready = false;
            platform = Rewired.Platforms.Platform.Unknown;
        }

        public static ActionDef Find(string name)
        {
            if (name == null)
                return null;
            ActionDef def;
            actionsByName.TryGetValue(name, out def);
            return def;
        }

        public static ActionDef Find(int id)
        {
            return id >= 0 && id < actions.Count ? actions[id] : null;
        }

        public static ActionState State(string name, bool create)
        {
            ActionState s;
            if (!states.TryGetValue(name, out s) && create)
            {
                s = new ActionState();
                states[name] = s;
            }
            return s;
        }

        public static bool IsCategoryEnabled(string category)
        {
            return !disabledCategories.Contains(category);
        }

        // An action answers only while one of its categories is enabled.
        public static bool IsActive(ActionDef def)
        {
            foreach (string c in def.categories)
            {
                if (IsCategoryEnabled(c))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// An unknown category name is appended and takes the next id, so ids follow first mention:
        /// with "Default" at 0 and "UI" at 1, a first "Menu" gets 2. In Rewired, map categories and
        /// their ids come from the editor configuration and are not added at run time.
        /// </summary>
        public static int CategoryId(string category)
        {
            int i = categoryNames.IndexOf(category);
            if (i < 0)
            {
                categoryNames.Add(category);
                i = categoryNames.Count - 1;
            }
            return i;
        }

        public static void SetCategoryEnabled(string category, bool state)
        {
            if (category == null)
                return;
            CategoryId(category);
            if (state)
                disabledCategories.Remove(category);
            else
                disabledCategories.Add(category);
        }

        // Rule: a null category means "UI" for names starting with "UI", else "Default";
        // several categories may be given separated by commas, e.g. "Default,UI".
        public static ActionDef Declare(string name, string keyName, string category, string joystickElement)
        {
            // Rewired takes its actions from the editor configuration; here an action exists only
            // once declared. Declaring a name again keeps its id, overrides only the bindings
            // given as non-null, and adds to its categories rather than replacing them.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("An action needs a name.", nameof(name));
            ActionDef def = Find(name);
            if (def == null)
            {
                def = new ActionDef();
                def.action = new InputAction(actions.Count, name);
                actions.Add(def);
                actionsByName[name] = def;
            }
            if (keyName != null)
                def.keyName = keyName;
            if (joystickElement != null)
                def.joystickElement = joystickElement;
            if (category == null)
            {
                if (def.categories.Count == 0)
                    def.categories.Add(name.StartsWith("UI", StringComparison.Ordinal) ? "UI" : "Default");
            }
            else
            {
                foreach (string part in category.Split(','))
                {
                    string c = part.Trim();
                    if (c.Length > 0 && !def.categories.Contains(c))
                    {
                        def.categories.Add(c);
                        CategoryId(c);
                    }
                }
            }
            BuildMaps(def);
            return def;
        }

        // Key names holding "Mouse" are mouse elements; those also naming an X/Y or
        // horizontal/vertical direction are the mouse's XY axes.
        static void BuildMaps(ActionDef def)
        {
            def.keyboardMaps.Clear();
            def.mouseMaps.Clear();
            def.joystickMaps.Clear();
            def.keyIsMouse = false;
            def.keyIsMouseXY = false;
            if (!string.IsNullOrEmpty(def.keyName))
            {
                string k = def.keyName;
                def.keyIsMouse = k.IndexOf("Mouse", StringComparison.OrdinalIgnoreCase) >= 0;
                def.keyIsMouseXY = def.keyIsMouse && (k.EndsWith(" X", StringComparison.OrdinalIgnoreCase)
                    || k.EndsWith(" Y", StringComparison.OrdinalIgnoreCase)
                    || k.IndexOf("Horizontal", StringComparison.OrdinalIgnoreCase) >= 0
                    || k.IndexOf("Vertical", StringComparison.OrdinalIgnoreCase) >= 0);
                // Element types are guessed from the names: "Mouse X" becomes a full-range mouse
                // axis, and "Space" becomes a keyboard button with a positive range. Rewired
                // instead takes element types from its controller definitions.
                ControllerType type = def.keyIsMouse ? ControllerType.Mouse : ControllerType.Keyboard;
                bool axis = def.keyIsMouseXY || k.IndexOf("Wheel", StringComparison.OrdinalIgnoreCase) >= 0
                    || k.IndexOf("Scroll", StringComparison.OrdinalIgnoreCase) >= 0;
                AddMaps(def, type, k, axis, def.keyIsMouse ? def.mouseMaps : def.keyboardMaps);
            }
            if (!string.IsNullOrEmpty(def.joystickElement))
            {
                string j = def.joystickElement;
                bool axis = j.IndexOf("Stick", StringComparison.OrdinalIgnoreCase) >= 0
                    || j.IndexOf("Trigger", StringComparison.OrdinalIgnoreCase) >= 0;
                AddMaps(def, ControllerType.Joystick, j, axis, def.joystickMaps);
            }
        }

        // One element map per category holding the action.
        static void AddMaps(ActionDef def, ControllerType type, string element, bool axis, List<ActionElementMap> into)
        {
            Dictionary<string, int> ids = elementIds[(int)type];
            int elementId;
            if (!ids.TryGetValue(element, out elementId))
            {
                elementId = ids.Count;
                ids[element] = elementId;
            }
            foreach (string c in def.categories)
            {
                into.Add(new ActionElementMap(nextElementMapId++, def.action, type, c, elementId, element,
                    axis ? ControllerElementType.Axis : ControllerElementType.Button,
                    axis ? AxisRange.Full : AxisRange.Positive));
            }
        }

        public static List<ActionElementMap> MapsFor(ActionDef def, ControllerType type)
        {
            switch (type)
            {
                case ControllerType.Keyboard:
                    return def.keyboardMaps;
                case ControllerType.Mouse:
                    return def.mouseMaps;
                case ControllerType.Joystick:
                    return def.joystickMaps;
                default:
                    return null;
            }
        }

        public static ActionElementMap FirstMap(ActionDef def, ControllerType type, bool skipDisabledMaps, bool buttonsOnly)
        {
            if (def == null)
                return null;
            List<ActionElementMap> maps = MapsFor(def, type);
            if (maps == null)
                return null;
            foreach (ActionElementMap m in maps)
            {
                if (skipDisabledMaps && !IsCategoryEnabled(m.categoryName))
                    continue;
                if (buttonsOnly && m.elementType != ControllerElementType.Button)
                    continue;
                return m;
            }
            return null;
        }

        public static void SetLastActive(ControllerType type)
        {
            switch (type)
            {
                case ControllerType.Keyboard:
                    lastActive = keyboard;
                    break;
                case ControllerType.Mouse:
                    lastActive = mouse;
                    break;
                case ControllerType.Joystick:
                    // Rewired lists joysticks as hardware connects. Here one joystick is created
                    // the first time a joystick is named last active, and it stays until a world
                    // reset clears the list.
                    if (joysticks.Count == 0)
                        joysticks.Add(new Joystick(0, "Stand-in Gamepad", GamepadGuid));
                    lastActive = joysticks[0];
                    break;
                default:
                    lastActive = new CustomController(0, "Custom Controller");
                    break;
            }
        }

        public static bool LastIsJoystick
        {
            get { return lastActive != null && lastActive.type == ControllerType.Joystick; }
        }
    }
}
