/*
 * Holds the start handler's state: the chosen mode, resolution and part-level flag, the selected
 * assemblies, and the selected bodies grouped by their component.
 */
using System.Collections.Generic;
using System.Linq;
using log4net;
using Zenledex.Core.Wrapper;
using Component = Zenledex.Core.Wrapper.Component;

namespace DStVAssistant.NumericalControl.GUI
{
    public partial class StartAssistantPMPHandler
    {
        private static readonly ILog log;
        private readonly StartAssistantPMP startAssistantPMP;
        private StartAssistantPMP.ModeOption mode;
        private int resolution;
        private bool usePartLevel;
        private List<AssemblyDoc> selectedAssemblies;
        private List<IGrouping<Component, Body>> selectedBodies;

        internal partial class ReferenceComparer
        {
            /// <summary>
            /// Each comparer keeps the assembly it compares references from.
            /// </summary>
            private readonly AssemblyDoc referencingAssembly;
        }
    }
}
