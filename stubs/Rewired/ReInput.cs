// Stand-in for the input package's ReInput entry point: the one player, the action table, the controllers.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Rewired
{
    // Players and actions answer even before an input manager wakes; isReady tells whether one has.
    public static class ReInput
    {
        static readonly PlayerHelper playerHelper = new PlayerHelper();
        static readonly MappingHelper mappingHelper = new MappingHelper();
        static readonly ControllerHelper controllerHelper = new ControllerHelper();

        public static bool isReady
        {
            get { return InputState.ready; }
        }

        // The platform the waking input manager detected.
        public static Rewired.Platforms.Platform platform
        {
            get { return InputState.platform; }
        }

        public static PlayerHelper players
        {
            get { InputState.Touch(); return playerHelper; }
        }

        public static MappingHelper mapping
        {
            get { InputState.Touch(); return mappingHelper; }
        }

        public static ControllerHelper controllers
        {
            get { InputState.Touch(); return controllerHelper; }
        }

        public sealed class PlayerHelper
        {
            internal PlayerHelper()
            {
            }

            /// <summary>
            /// Fixed at one here, where Rewired reports the number of players set up in its input
            /// manager.
            /// </summary>
            public int playerCount
            {
                get { return 1; }
            }

            public IList<Player> Players
            {
                get { return new ReadOnlyCollection<Player>(new List<Player> { InputState.player }); }
            }

            // Only player 0 exists; other ids give null.
            public Player GetPlayer(int playerId)
            {
                return playerId == 0 ? InputState.player : null;
            }

            public Player GetPlayer(string name)
            {
                return name == InputState.player.name ? InputState.player : null;
            }
        }

        public sealed class MappingHelper
        {
            internal MappingHelper()
            {
            }

            public IList<InputAction> Actions
            {
                get
                {
                    List<InputAction> list = new List<InputAction>();
                    foreach (ActionDef def in InputState.actions)
                        list.Add(def.action);
                    return new ReadOnlyCollection<InputAction>(list);
                }
            }

            // Null for an undeclared action.
            public InputAction GetAction(string actionName)
            {
                ActionDef def = InputState.Find(actionName);
                return def != null ? def.action : null;
            }

            public InputAction GetAction(int actionId)
            {
                ActionDef def = InputState.Find(actionId);
                return def != null ? def.action : null;
            }
        }

        public sealed class ControllerHelper
        {
            internal ControllerHelper()
            {
            }

            public Keyboard Keyboard
            {
                get { return InputState.keyboard; }
            }

            public Mouse Mouse
            {
                get { return InputState.mouse; }
            }

            public int joystickCount
            {
                get { return InputState.joysticks.Count; }
            }

            public IList<Joystick> Joysticks
            {
                get { return new ReadOnlyCollection<Joystick>(InputState.joysticks); }
            }

            public Controller GetLastActiveController()
            {
                return InputState.lastActive;
            }
        }
    }
}
