using System.Collections.Generic;
using System.IO;
using System.Linq;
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

        [Fact]
        public void PricesTheNcFileWithTheSavedMachines()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            CostingDbContext.DatabasePath = Path.Combine(folder, "costing.sqlite");
            string ncPath = Path.Combine(folder, "Plate.nc");
            File.WriteAllText(ncPath, NcExportTests.Export(NcExportTests.Plate()));

            MachineManager.LoadFromDatabase();
            var drill = new Machine { Name = "Drill" };
            MachineManager.AddMachine(drill);
            MachineManager.AddTool(drill, new Tool { Name = "Bit 10-30", ProcessingStepType = ProcessingStepType.Bore, DomainType = DomainType.Diameter, LowerLimit = 10, UpperLimit = 30,
                FactorDomain = DomainType.Diameter, CostingFactor = 0.5, TimeDomain = DomainType.Diameter, TimeFactor = 0.1 });
            MachineManager.AddRule(drill, new SetupRule { RuleType = SetupRuleType.XCoordinateRange, RuleValue = 300, Cost = 5, Time = 2 });
            MachineManager.SaveChanges();

            // The window's OK: a report beside each file, with the machines loaded again from the database.
            var viewModel = new ApplicationControlViewModel(new List<string> { ncPath }) { CorrectionFactor = 1.5 };
            viewModel.OkCommand.Execute(null);

            XElement report = XElement.Load(Path.Combine(folder, "Plate Cost Analysis.xml"));
            XElement web = report.Element("WebInside");
            Assert.Equal(new[] { 11.0, 9.0 }, web.Elements("CostingStep").Select(step => (double)step.Element("Cost")));
            // Holes at X 100 and 400: two setups of 300 mm.
            Assert.Equal(10.0, (double)web.Element("SetupCost").Element("CompleteSetupCost"));
            Assert.Equal(30.0, (double)report.Element("CompleteCost").Element("GrossCost"));
            Assert.Equal(45.0, (double)report.Element("CompleteCost").Element("NetCost"), 6);
            // The burnt right-hand edge finds no tool.
            Assert.Equal("Burn", (string)web.Element("Error").Element("ProcessingStep").Element("Type"));
            Directory.Delete(folder, true);
        }
    }
}
