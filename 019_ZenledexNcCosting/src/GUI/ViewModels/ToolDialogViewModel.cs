/*
 * Backs the add-tool dialog with a new Tool whose fields are edited through pass-through
 * properties. It also lists every DomainType and ProcessingStepType for the dialog's selectors.
 * The caller reads the result from Tool once the dialog is accepted.
 */
using Zenledex.NcCosting.Machines;
using Zenledex.NcCosting.Machines.ProcessingSteps;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.NcCosting.GUI.ViewModels
{
    public class ToolDialogViewModel
    {
        /// <summary>
        /// Created once per dialog and never replaced, so Tool always returns the instance that the
        /// properties edit.
        /// </summary>
        Tool tool;
        public Tool Tool => tool;
        public List<DomainType> DomainTypes { get; set; }
        public List<ProcessingStepType> ProcessingSteps { get; set; }

        public ToolDialogViewModel()
        {
            tool = new Tool();
            DomainTypes = ((DomainType[])Enum.GetValues(typeof(DomainType))).ToList();
            ProcessingSteps = ((ProcessingStepType[])Enum.GetValues(typeof(ProcessingStepType))).ToList();
        }

        public string Name { get => tool.Name; set => tool.Name = value; }
        public ProcessingStepType ProcessingStep { get => tool.ProcessingStepType; set => tool.ProcessingStepType = value; }
        /// <summary>
        /// FilterDomain reads and writes the tool's DomainType, not a field with its own name.
        /// </summary>
        public DomainType FilterDomain { get => tool.DomainType; set => tool.DomainType = value; }
        public DomainType FactorDomain { get => tool.FactorDomain; set => tool.FactorDomain = value; }
        public DomainType TimeDomain { get => tool.TimeDomain; set => tool.TimeDomain = value; }
        public double LowerLimit { get => tool.LowerLimit; set => tool.LowerLimit = value; }
        public double UpperLimit { get => tool.UpperLimit; set => tool.UpperLimit = value; }
        public double CostingFactor { get => tool.CostingFactor; set => tool.CostingFactor = value; }
        public double TimeFactor { get => tool.TimeFactor; set => tool.TimeFactor = value; }
    }
}
