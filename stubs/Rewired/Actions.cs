// Stand-in for the input package's actions, input behaviours and action-to-element maps.
namespace Rewired
{
    public sealed class InputAction
    {
        internal InputAction(int id, string name)
        {
            this.id = id;
            this.name = name;
            descriptiveName = name;
        }

        public int id { get; private set; }

        public string name { get; private set; }

        public string descriptiveName { get; set; }

        public int behaviorId
        {
            // Always 0 in this stub, whereas Rewired returns the id of the Input Behavior the
            // action was given in its editor configuration.
            get { return 0; }
        }

        public bool userAssignable
        {
            // Always true here, whereas Rewired returns the action's own user-assignable setting
            // from its configuration.
            get { return true; }
        }

        public override string ToString()
        {
            return name;
        }
    }

    // Sensitivities applied to axis values (see Player.GetAxis).
    public sealed class InputBehavior
    {
        internal InputBehavior(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int id { get; private set; }

        public string name { get; set; }

        public float joystickAxisSensitivity { get; set; } = 1f;

        public float mouseXYAxisSensitivity { get; set; } = 1f;

        public float mouseOtherAxisSensitivity { get; set; } = 1f;

        public float digitalAxisSensitivity { get; set; } = 1f;
    }

    // Binds one action to one element of a controller, within one map category.
    public sealed class ActionElementMap
    {
        internal ActionElementMap(int id, InputAction action, ControllerType controllerType, string categoryName,
            int elementIdentifierId, string elementIdentifierName, ControllerElementType elementType, AxisRange axisRange)
        {
            this.id = id;
            actionId = action.id;
            actionDescriptiveName = action.descriptiveName;
            this.controllerType = controllerType;
            this.categoryName = categoryName;
            this.elementIdentifierId = elementIdentifierId;
            this.elementIdentifierName = elementIdentifierName;
            this.elementType = elementType;
            this.axisRange = axisRange;
        }

        public int id { get; private set; }

        public int actionId { get; private set; }

        public string actionDescriptiveName { get; private set; }

        public int elementIdentifierId { get; private set; }

        public string elementIdentifierName { get; private set; }

        public ControllerElementType elementType { get; private set; }

        public AxisRange axisRange { get; private set; }

        public bool enabled
        {
            get { return InputState.IsCategoryEnabled(categoryName); }
        }

        internal ControllerType controllerType { get; private set; }

        internal string categoryName { get; private set; }

        public override string ToString()
        {
            return actionDescriptiveName + " -> " + elementIdentifierName;
        }
    }
}
