using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;
using Zenledex.NcCosting;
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

        /// <summary>
        /// By hand: I and U are two flanges and the web between them; a tube is the outer disc less the disc two walls
        /// smaller; a bore takes out PI r² times its depth; a burn takes out no volume.
        /// </summary>
        [Theory]
        [InlineData("I", "1000 200 100 8.5 5.6", "", 2724800, 0)] // IPE200: (2 * 100 * 8.5 + 183 * 5.6) * 1000
        [InlineData("U", "800 100 50 8.5 6", "", 1078400, 0)] // UPN100: (2 * 50 * 8.5 + 83 * 6) * 800
        [InlineData("RO", "2000 48.3 48.3 4 4", "", 1113380, 0)] // RO48.3x4: PI / 4 * (48.3² - 40.3²) * 2000
        [InlineData("B", "500 200 0 0 8", "BO|  v 100 50 14", 800000, 1231.5)] // Ø14 through 8 mm: PI * 7² * 8
        [InlineData("B", "300 200 0 0 10", "AK|  v 0 0|  v 300 0|  v 300 100|  v 200 200|  v 0 200|  v 0 0", 600000, 0)] // gusset, corner burnt
        public void ReportsTheVolumesOfTheProfile(string type, string dimensions, string blocks, double gross, double cutting)
        {
            string nc = "ST\n" + string.Join("\n", "A Z P 1 S235 1 X".Split(' ').Append(type).Concat(dimensions.Split(' ')).Concat(Enumerable.Repeat("0", 11)).Select(line => "  " + line))
                + "\n" + blocks.Replace('|', '\n') + "\nEN";
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            CostingDbContext.DatabasePath = Path.Combine(folder, "costing.sqlite");
            MachineManager.LoadFromDatabase();
            var includeTypes = System.Enum.GetValues(typeof(ProcessingStepType)).Cast<ProcessingStepType>().ToDictionary(stepType => stepType, stepType => true);
            Assert.True(CostingHandler.CreateCostingReport(new MemoryStream(Encoding.ASCII.GetBytes(nc)), Path.Combine(folder, "report.xml"), includeTypes, 1));

            XElement volumes = XElement.Load(Path.Combine(folder, "report.xml")).Element("VolumetricInformation");
            Assert.Equal(gross, (double)volumes.Element("GrossVolume"), 0.5);
            Assert.Equal(cutting, (double)volumes.Element("CuttingVolume"), 0.5);
            Assert.Equal(gross - cutting, (double)volumes.Element("NetVolume"), 0.5);
            Directory.Delete(folder, true);
        }
    }
}
