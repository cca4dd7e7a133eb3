/*
 * Holds a target component, the component that was active, and whether the target was already
 * active, with no checks on any of these values.
 */
using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu {
    internal class ComponentContextInfo {
        internal IComponent TargetComponent { get; }
        internal IComponent ActiveComponent { get; }
        internal bool TargetWasActive { get; }
        internal ComponentContextInfo(IComponent targetComponent, IComponent activeComponent, bool targetWasActive) {
            TargetComponent = targetComponent;
            ActiveComponent = activeComponent;
            TargetWasActive = targetWasActive;
        }
    }
}
