using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Xunit;
using Zenledex.NcCosting.Database;
using Zenledex.NcCosting.GUI.ViewModels;
using Zenledex.NcCosting.Machines;
using Zenledex.NcCosting.Machines.ProcessingSteps;

namespace NumericalControl.Tests
{
    public class CostingTests
    {
        static CostingTests() => AddinHost.WpfTypesForMono.Register(typeof(CostingDbContext).Assembly.Location);

        /// <summary>
        /// By hand: bores cost 0.5 per mm of diameter and go through the sheet they are on; one setup of 5 per 300 mm of X
        /// from 0 to the last hole. The profiles' edges are the stock's own: nothing is burnt. Net cost is 1.5 times gross.
        /// </summary>
        [Theory]
        [InlineData("Plate", 10.0, 11 + 9 + 2 * 5)]
        [InlineData("Tube", 4.0, 6.5 + 5)]
        public void PricesTheNcFileWithTheSavedMachines(string name, double boreDepth, double grossCost)
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            CostingDbContext.DatabasePath = Path.Combine(folder, "costing.sqlite");
            string ncPath = Path.Combine(folder, name + ".nc");
            File.WriteAllText(ncPath, NcExportTests.Export(name == "Plate" ? NcExportTests.Plate() : NcExportTests.Tube()));

            MachineManager.LoadFromDatabase();
            var drill = new Machine { Name = "Drill" };
            MachineManager.AddMachine(drill);
            MachineManager.AddTool(drill, new Tool { Name = "Bit 10-30", ProcessingStepType = ProcessingStepType.Bore, DomainType = DomainType.Diameter, LowerLimit = 10, UpperLimit = 30,
                FactorDomain = DomainType.Diameter, CostingFactor = 0.5, TimeDomain = DomainType.Diameter, TimeFactor = 0.1 });
            MachineManager.AddTool(drill, new Tool { Name = "Torch", ProcessingStepType = ProcessingStepType.Burn, DomainType = DomainType.Thickness, LowerLimit = 1, UpperLimit = 50,
                FactorDomain = DomainType.Distance, CostingFactor = 0.01, TimeDomain = DomainType.Distance, TimeFactor = 0.01 });
            MachineManager.AddRule(drill, new SetupRule { RuleType = SetupRuleType.XCoordinateRange, RuleValue = 300, Cost = 5, Time = 2 });
            MachineManager.SaveChanges();

            // The window's OK: a report beside each file, with the machines loaded again from the database.
            var viewModel = new ApplicationControlViewModel(new List<string> { ncPath }) { CorrectionFactor = 1.5 };
            viewModel.OkCommand.Execute(null);

            XElement report = XElement.Load(Path.Combine(folder, name + " Cost Analysis.xml"));
            Assert.All(report.Descendants("ProcessingStep"), step => Assert.Equal(("Bore", boreDepth), ((string)step.Element("Type"), (double)step.Element("Thickness"))));
            Assert.Equal(grossCost, (double)report.Element("CompleteCost").Element("GrossCost"), 6);
            Assert.Equal(grossCost * 1.5, (double)report.Element("CompleteCost").Element("NetCost"), 6);
            Assert.Null(report.Element("TotalErrors"));
            Directory.Delete(folder, true);
        }
    }
}
