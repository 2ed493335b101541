// Stand-in for the input package's controller types (keyboard, mouse, joysticks).
using System;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard = 0,
        Mouse = 1,
        Joystick = 2,
        Custom = 20
    }

    public enum ControllerElementType
    {
        Axis = 0,
        Button = 1
    }

    public enum AxisRange
    {
        Full = 0,
        Positive = 1,
        Negative = 2
    }

    public enum AxisCoordinateMode
    {
        Absolute = 0,
        Relative = 1
    }

    public class Controller
    {
        internal Controller(int id, string name, ControllerType type)
        {
            this.id = id;
            this.name = name;
            this.type = type;
        }

        public int id { get; private set; }

        public string name { get; private set; }

        public ControllerType type { get; private set; }

        public bool isConnected
        {
            // Always true in this stub, whereas Rewired reports whether the device is currently
            // connected.
            get { return true; }
        }

        public bool enabled { get; set; } = true;

        public override string ToString()
        {
            return name;
        }
    }

    public sealed class Keyboard : Controller
    {
        internal Keyboard()
            : base(0, "Keyboard", ControllerType.Keyboard)
        {
        }
    }

    public sealed class Mouse : Controller
    {
        internal Mouse()
            : base(0, "Mouse", ControllerType.Mouse)
        {
        }
    }

    public sealed class Joystick : Controller
    {
        internal Joystick(int id, string name, Guid hardwareTypeGuid)
            : base(id, name, ControllerType.Joystick)
        {
            this.hardwareTypeGuid = hardwareTypeGuid;
        }

        public Guid hardwareTypeGuid { get; private set; }
    }

    public sealed class CustomController : Controller
    {
        internal CustomController(int id, string name)
            : base(id, name, ControllerType.Custom)
        {
        }
    }
}
