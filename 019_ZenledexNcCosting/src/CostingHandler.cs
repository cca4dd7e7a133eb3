/*
 * Parses a DStV NC stream and writes the result to one output path: a plain-text error report if
 * parsing fails, otherwise the XML costing report built by ReportHandler.GenerateReport. Parse
 * failures and exceptions raised while building or writing the report are both shown to the user
 * in a message box and return false. Only a parse followed by a complete report write returns
 * true.
 */
using Zenledex.NcCosting.Machines;
using Zenledex.NcCosting.Machines.ProcessingSteps;
using Zenledex.NcCosting.Report;
using Zenledex.NcParser;
using Zenledex.NcParser.DStV;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Xml.Linq;

namespace Zenledex.NcCosting
{
	public class CostingHandler
	{

		/// <summary>
		/// Creates a new report from a stream leading to a ST-Document
		/// </summary>
		/// <param name="ncStream">A stream to a ST-Document</param>
		/// <returns>True on success, else false</returns>
		public static bool CreateCostingReport(Stream ncStream, string outputFilePath, Dictionary<ProcessingStepType, bool> includeTypes, double correctionFactor)
		{
			DStVNcParser parser = new DStVNcParser();
			if (!parser.TryParse(ncStream, out NcDocument document, out List<Error> errors))
			{
				// On a parse failure the output file is still created or overwritten, but it
				// receives the text error list instead of XML, so callers can't tell the format
				// from the path alone.
				using (StreamWriter writer = File.CreateText(outputFilePath))
					writer.Write(GenerateErrorReport(errors));
				string msg2 = "Error parsing NC document, an error report has been writte to the destination file";
				MessageBox.Show(msg2, "Error", MessageBoxButton.OK);
				return false;
			}
			// Only report generation and writing are inside this try. This includes a missing
			// includeTypes key, which makes GenerateReport throw.
			try
			{
				XElement costingReport = ReportHandler.GenerateReport(document, includeTypes, correctionFactor);
				using (StreamWriter writer = File.CreateText(outputFilePath))
					writer.Write(costingReport.ToString());
				return true;
			}
			catch (Exception e)
			{
				string msg = $"Error analyzing NC-Document:\n{e.Message}\n{e.StackTrace}";
				MessageBox.Show(msg, "Error", MessageBoxButton.OK);
				return false;
			}
		}

		public static string GenerateErrorReport(List<Error> errors)
		{
			StringBuilder report = new StringBuilder();
			report.AppendLine("Error parsing NC File:");
			report.AppendLine();
			foreach (var error in errors)
				report.AppendLine($"Line {error.Line}: {error.Description}");
			return report.ToString();
		}

		private static string PrettyPrintViewDirection(ViewDirection viewDirection) =>
			viewDirection switch
			{
				ViewDirection.Frontal=> "Frontal view",
				ViewDirection.Top => "Top view",
				ViewDirection.Back => "Back view",
				ViewDirection.Bottom => "Bottom view",
				_ => "Error",
			};
	}
}
