// Stand-in for the Input System's actions (UnityEngine.InputSystem: InputAction with its CallbackContext, InputActionReference): an action raises its phases while enabled, when a control its bindings name changes.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine.InputSystem
{
    [Serializable]
    public class InputAction
    {
        [SerializeField] private string actionName = "";
        [SerializeField] private List<string> bindings = new List<string>();

        public InputAction() { }

        /// <summary>binding is a path such as "&lt;Gamepad&gt;/buttonSouth", "&lt;Keyboard&gt;/anyKey" or "&lt;Mouse&gt;/leftButton".</summary>
        public InputAction(string name = null, string binding = null)
        {
            // Unlike the Input System, whose constructor takes the action type as its second
            // parameter, this one takes the binding path second.
            actionName = name ?? "";
            if (binding != null) bindings.Add(binding);
        }

        public string name => actionName;
        public bool enabled { get; private set; }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        /// <summary>Adds another binding path (tests).</summary>
        public void AddBinding(string path) { bindings.Add(path); }

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            Devices.enabled.Add(this);
        }

        public void Disable()
        {
            if (!enabled) return;
            enabled = false;
            Devices.enabled.Remove(this);
        }

        /// <summary>
        /// Matches whole paths only, ignoring case; the Input System also resolves wildcards and
        /// device layouts.
        /// </summary>
        internal bool IsBoundTo(InputControl control) => bindings.Any(b => string.Equals(b, control.path, StringComparison.OrdinalIgnoreCase));

        internal void Trigger(InputControl control, bool actuated, bool wasActuated)
        {
            CallbackContext context = new CallbackContext(control);
            if (actuated && !wasActuated) started?.Invoke(context);
            if (actuated) performed?.Invoke(context);
            else if (wasActuated) canceled?.Invoke(context);
        }

        public struct CallbackContext
        {
            internal CallbackContext(InputControl control) { this.control = control; }

            public InputControl control { get; }
        }
    }

    public class InputActionReference : ScriptableObject
    {
        [SerializeField] private InputAction referencedAction;

        public InputAction action => referencedAction;

        public static InputActionReference Create(InputAction action)
        {
            InputActionReference reference = CreateInstance<InputActionReference>();
            reference.referencedAction = action;
            return reference;
        }
    }
}
