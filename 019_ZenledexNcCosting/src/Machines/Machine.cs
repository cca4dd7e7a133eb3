/*
 * Holds a machine's tools and setup rules; the set of step types it can handle is derived from its
 * tools rather than stored.
 */
using Zenledex.NcCosting.Machines.ProcessingSteps;
using Zenledex.NcParser.DStV;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.NcCosting.Machines
{
	/// <summary>
	/// Represents a Machine with processing tools
	/// </summary>
	public class Machine
	{
		public int MachineId { get; set; }
		public string Name { get; set; }
		public ICollection<Tool> Tools { get; set; }
		public ICollection<SetupRule> SetupRules { get; set; }

		/// <summary>
		/// Each distinct step type of any tool appears once. For example, two tools of one type and
		/// one of another yield two entries, and a machine with no tools yields an empty list.
		/// </summary>
		public List<ProcessingStepType> MachineCapabilities() => Tools.Select(tool => tool.ProcessingStepType).Distinct().ToList();

		public Machine()
		{
			Tools = new List<Tool>();
			SetupRules = new List<SetupRule>();
		}
	}
}
