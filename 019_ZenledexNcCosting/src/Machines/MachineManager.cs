/*
 * Keeps a static in-memory list of machines loaded through a single database context. Each add or
 * remove updates both the in-memory objects and the context's tracked sets, but nothing is written
 * until SaveChanges. RevertChanges discards pending edits by recreating the context and reloading.
 * LoadFromDatabase must run first, because Machines and dbContext start out null and every other
 * method uses them.
 */
using Zenledex.NcCosting.Database;
using Zenledex.NcCosting.Machines.ProcessingSteps;
using Zenledex.NcParser.DStV;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.NcCosting.Machines
{
	/// <summary>
	/// Is responsible for loading and managing machines
	/// </summary>
	public static class MachineManager
	{
		public static List<Machine> Machines { get; private set; }
		private static CostingDbContext dbContext;

		public static void LoadFromDatabase()
		{
			// Each reload replaces the context, so edits not saved beforehand are dropped along
			// with the old context.
			if (dbContext is null) dbContext = new CostingDbContext();
			else
			{
				dbContext.Dispose();
				dbContext = new CostingDbContext();
			}

			// Tools and SetupRules are loaded eagerly, because ReportHandler reads both
			// collections for every machine.
			Machines = dbContext.Machines.Include("Tools").Include("SetupRules").ToList();
		}

		// Data Management

		/// <summary>
		/// Adds a machine to MachineManager and dbContext
		/// </summary>
		/// <param name="machine">The machine to add</param>
		public static bool AddMachine(Machine machine)
		{
			if (machine is null) return false;
			// Machine doesn't override Equals, so this is a reference check. Adding the same
			// instance twice returns false; adding an equal but separate instance is accepted.
			if (Machines.Contains(machine)) return false;
			dbContext.Machines.Add(machine);
			Machines.Add(machine);
			return true;
		}

		/// <summary>
		/// Removes a machine from MachineManager and dbContext
		/// </summary>
		/// <param name="machine">The machine to remove</param>
		public static bool RemoveMachine(Machine machine)
		{
			if (machine is null) return false;
			if (!Machines.Contains(machine)) return false;

			// The tools are copied first because RemoveTool removes from machine.Tools, which
			// would otherwise change the collection during the loop.
			List<Tool> tools = machine.Tools.ToList();
			foreach (Tool tool in tools)
				RemoveTool(machine, tool);

			dbContext.Machines.Remove(machine);
			Machines.Remove(machine);
			return true;
		}

		public static bool AddTool(Machine machine, Tool tool)
		{
			if (machine is null) return false;
			if (tool is null) return false;
			if (!Machines.Contains(machine)) return false;

			// The tool goes into both the machine's collection and the context, so it is saved
			// with its machine and shows up in MachineCapabilities immediately.
			machine.Tools.Add(tool);
			dbContext.Tools.Add(tool);
			return true;
		}

		public static bool RemoveTool(Machine machine, Tool tool)
		{
			if (machine is null || tool is null) return false;
			if (!Machines.Contains(machine)) return false;
			if (!machine.Tools.Contains(tool)) return false;

			bool removed = machine.Tools.Remove(tool);
			if (removed)
			{
				dbContext.Tools.Remove(tool);
				return true;
			}

			return false;
		}

		public static bool AddRule(Machine machine, SetupRule rule)
		{
			if (machine is null) return false;
			if (rule is null) return false;
			if (!Machines.Contains(machine)) return false;

			machine.SetupRules.Add(rule);
			dbContext.SetupRules.Add(rule);

			return true;
		}

		public static bool RemoveRule(Machine machine, SetupRule rule)
		{
			if (machine is null || rule is null) return false;
			if (!Machines.Contains(machine)) return false;
			if (!machine.SetupRules.Contains(rule)) return false;

			bool removed = machine.SetupRules.Remove(rule);
			if (removed)
			{
				dbContext.SetupRules.Remove(rule);
				return true;
			}

			return true;
		}

		public static void SaveChanges()
		{
			// Persists every add and remove made since the last load, save or revert.
			dbContext.SaveChanges();
		}

		public static void RevertChanges()
		{
			// After this, Machines is a new list of new instances. References to machines or tools
			// obtained earlier point to objects the new context doesn't track.
			dbContext.Dispose();
			dbContext = new CostingDbContext();
			Machines = dbContext.Machines.Include("Tools").Include("SetupRules").ToList();
		}
	}
}
