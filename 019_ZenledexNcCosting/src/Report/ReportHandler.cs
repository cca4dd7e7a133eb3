/*
 * Builds the "Costing" XML report for a parsed NC document. The document is converted into bore,
 * contour and cut steps keyed by view direction, and steps are kept only where includeTypes is
 * true for their type. Each view direction is then costed against MachineManager.Machines, which
 * must already be loaded. Per direction, each step is matched to the first capable tool, and
 * machines that received steps add their setup rules' cost and time. The direction totals roll up
 * into gross cost, net cost (gross times correction factor), complete time, profile data for the
 * summed volume, and an error count for steps no tool could handle.
 */
using Zenledex.NcCosting.Machines;
using Zenledex.NcCosting.Machines.ProcessingSteps;
using Zenledex.NcParser.DStV;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace Zenledex.NcCosting.Report
{
	public static class ReportHandler
	{
		public static XElement GenerateReport(NcDocument document, Dictionary<ProcessingStepType, bool> includeTypes, double correctionFactor)
		{
			XElement costingReport = new XElement("Costing");
			NcConverter converter = new NcConverter(document);
			// Each conversion returns steps grouped by view direction; a direction may be absent
			// from any of the three maps.
			var boreEntries = converter.ConvertBoreHoles();
			var contourEntries = converter.ConvertContours();
			var cutEntries = converter.ConvertCuts();
			double grossCost = 0;
			double completeTime = 0;
			double profileVolume = 0;
			int errors = 0;
			XElement generalCosts;

			foreach (ViewDirection viewDirection in Enum.GetValues(typeof(ViewDirection)))
			{
				List<ProcessingStep> processingSteps = new List<ProcessingStep>();
				if (boreEntries.ContainsKey(viewDirection))
					processingSteps.AddRange(boreEntries[viewDirection].Where(step => includeTypes[step.ProcessingStepType]));
				if (contourEntries.ContainsKey(viewDirection))
					processingSteps.AddRange(contourEntries[viewDirection].Where(step => includeTypes[step.ProcessingStepType]));
				if (cutEntries.ContainsKey(viewDirection))
					processingSteps.AddRange(cutEntries[viewDirection].Where(step => includeTypes[step.ProcessingStepType]));
				// A direction with no included steps adds no element and contributes nothing to
				// the totals.
				if (processingSteps.Any())
				{
					costingReport.Add(GetEntriesForDirection(viewDirection, processingSteps, out double txProccesCost, out double txProccesTime, out int txErrors));
					grossCost += txProccesCost;
					completeTime += txProccesTime;
					errors += txErrors;
				}

				// Volume is summed only over included steps. Excluding a step type therefore also
				// shrinks the volume passed to the profile data. The -1 of steps without a volume
				// is left out, as ProcessingStep.ToXML does.
				profileVolume += processingSteps.Where(step => step.Volume > 0).Aggregate(0.0, (acc, next) => acc + next.Volume);
			}

			generalCosts = new XElement("CompleteCost");
			generalCosts.Add(new XElement("GrossCost", grossCost));
			generalCosts.Add(new XElement("CorrectionFactor", correctionFactor));
			// For example, a GrossCost of 200 with a CorrectionFactor of 1.1 gives a NetCost of
			// 220.
			generalCosts.Add(new XElement("NetCost", grossCost * correctionFactor));

			costingReport.Add(converter.ProfileData.ToXml(profileVolume));
			costingReport.Add(generalCosts);
			costingReport.Add(new XElement("CompleteTime", completeTime));
			if (errors > 0)
				costingReport.Add(new XElement("TotalErrors", errors));
			return costingReport;
		}

		private static XElement GetEntriesForDirection(ViewDirection viewDirection, List<ProcessingStep> processingSteps, out double accumulatedCost, out double accumulatedTime, out int errors)
		{
			XElement directionEntry = new XElement(viewDirection.ToString());
			// Grouping by type lets the list of candidate machine/tool pairs be built once per
			// type instead of once per step.
			var groups = processingSteps.GroupBy(step => step.ProcessingStepType);

			accumulatedCost = 0;
			accumulatedTime = 0;
			errors = 0;

			Dictionary<Machine, List<(Tool tool, ProcessingStep step)>> machineSteps = new Dictionary<Machine, List<(Tool tool, ProcessingStep step)>>();			// Tool costs
			foreach (var pair in groups)
			{
				ProcessingStepType stepType = pair.Key;
				List<Machine> capableMachines = MachineManager.Machines.Where(machine => machine.MachineCapabilities().Contains(stepType)).ToList();
				List<(Machine machine, Tool tool)> capableMachineTools = capableMachines.SelectMany(machine => machine.Tools.Where(tool => tool.ProcessingStepType == stepType).Select(tool => (machine, tool))).ToList();
				foreach (var step in pair)
				{
					(Machine Machine, Tool? Tool) tuple = capableMachineTools.FirstOrDefault(pair => pair.tool.IsCapable(step));
					Machine capMach = tuple.Machine;
					Tool? capTool = tuple.Tool;

					if (capTool is not null)
					{

						// Steps are recorded per machine so that setup rules later see only the
						// steps that machine performs.
						if (!machineSteps.ContainsKey(capMach)) machineSteps[capMach] = new List<(Tool tool, ProcessingStep step)>();
						machineSteps[capMach].Add((capTool, step));

						directionEntry.Add(GenerateCostingEntry(step, capTool, ref accumulatedCost, ref accumulatedTime));
					}
					else
					{
						directionEntry.Add(GenerateToolNotFoundEntry(step));
						errors++;
					}
				}
			}

			// Machine setup costs
			foreach (Machine machine in machineSteps.Keys)
			{
				// Machines with no setup rules add no setup entry and no setup cost.
				if (machine.SetupRules.Count > 0)
				{
					// Counts distinct tools, not steps. For example, three steps handled by two
					// tools give 2.
					int toolQuantity = machineSteps[machine].Select(pair => pair.tool).Distinct().Count();
					// calculate costs for setup
					directionEntry.Add(GenerateMachineSetupEntry(machine, machineSteps[machine].Select(pair => pair.step).ToList(), toolQuantity, out double setupCost, out double setupTime));
					accumulatedCost += setupCost;
					accumulatedTime += setupTime;
				}
			}

			directionEntry.Add(new XElement("AccumulatedCost", accumulatedCost));
			directionEntry.Add(new XElement("AccumulatedTime", accumulatedTime));
			return directionEntry;
		}

		private static XElement GenerateCostingEntry(ProcessingStep step, Tool tool, ref double accumulatedCost, ref double accumulatedTime)
		{
			XElement costingEntry = new XElement("CostingStep");
			costingEntry.Add(step.ToXML());
			costingEntry.Add(tool.ToXML());
			double txCost = tool.GetCost(step);
			double txTime = tool.GetTime(step);
			// A negative cost or time is reported as Invalid and left out of the totals.
			var costElement = txCost < 0 ? new XElement("Invalid", "Cost returned negative, check your database") : new XElement("Cost", txCost);
			var timeElement = txTime < 0 ? new XElement("Invalid", "Time returned negative, check your database") : new XElement("Time", txTime);
			if (txCost > 0) accumulatedCost += txCost;
			if (txTime > 0) accumulatedTime += txTime;
			costingEntry.Add(costElement);
			costingEntry.Add(timeElement);
			return costingEntry;
		}

		private static XElement GenerateMachineSetupEntry(Machine machine, List<ProcessingStep> processingSteps, double toolQuantity, out double totalCost, out double totalTime)
		{
			var preSetupPositions = processingSteps.Where(step => step is IHasPositions).Cast<IHasPositions>();
			// Because the seed is all zeros, the extent always includes the origin. Steps spanning
			// X from 100 to 300 give minX 0 and maxX 300, so the width is 300. Without positioned
			// steps, both spans are 0.
			var (minX, maxX, minQ, maxQ) = preSetupPositions.Aggregate((0.0, 0.0, 0.0, 0.0), (acc, next) => (Math.Min(acc.Item1, next.MinX), Math.Max(acc.Item2, next.MaxX),
																				 Math.Min(acc.Item3, next.MinQ), Math.Max(acc.Item4, next.MaxQ)));

			totalCost = 0;
			totalTime = 0;
			XElement machineSetup = new XElement("SetupCost");
			machineSetup.Add(new XElement("Machine", machine.Name));

			XElement ruleEntries = new XElement("EvaluatedRules");
			foreach (SetupRule rule in machine.SetupRules)
			{
				// Each rule gets the X span, the Q span and the distinct tool count, and returns
				// its own cost and time through out parameters. These are summed into the
				// machine's setup totals.
				ruleEntries.Add(rule.ToXml(maxX - minX, maxQ - minQ, toolQuantity, out double ruleCost, out double ruleTime));
				totalCost += ruleCost;
				totalTime += ruleTime;

			}
			machineSetup.Add(ruleEntries);
			machineSetup.Add(new XElement("CompleteSetupCost", totalCost.ToString(CultureInfo.InvariantCulture)));
			machineSetup.Add(new XElement("CompleteSetupTime", totalTime.ToString(CultureInfo.InvariantCulture)));
			return machineSetup;
		}

		private static XElement GenerateToolNotFoundEntry(ProcessingStep step)
		{
			XElement errorEntry = new XElement("Error");
			// The unmatched step is embedded in full so the report shows which step lacked a tool.
			errorEntry.Add(step.ToXML());
			errorEntry.Add(new XElement("Description", "No capable tool in database"));
			return errorEntry;
		}
	}
}
