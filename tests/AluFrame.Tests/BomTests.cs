/*
 * Drives the two BOM pages through their callbacks and checks what closing each page with true
 * leaves behind. For the export page this is a sheet beside the assembly. For both pages it is the
 * choices stored in the add-in's user-input store, and the metadata page stores its template under
 * the export page's key.
 */
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using SolidWorks.Interop.sldworks;
using Xunit;

namespace AluFrame.Tests
{
    public class BomTests
    {
        [Fact]
        public void ExportingTheBomWritesTheSheetBesideTheAssembly()
        {
            using (var host = new AddinHost())
            {
                var assembly = host.OpenAssembly();
                // The bom flyout is opened before the export page is shown, in the order a user
                // would click them.
                host.Call("OpenFlyout(bom)");
                host.Call("ShowExportBomPmp");
                var page = host.App.Pages.Single(p => p.Title == "Export BOM");
                Assert.True(page.Shown);
                page.Close(true);

                // The sheet is expected in the assembly's folder, under the assembly's base name
                // "Frame" with the .xlsx extension.
                string exported = Path.Combine(Path.GetDirectoryName(assembly.PathName), "Frame.xlsx");
                using (var workbook = new XLWorkbook(exported))
                    Assert.Equal("Pos", workbook.Worksheet("BoM").Cell("A2").GetString());
                // The templates chosen are remembered for the next export.
                Assert.Equal("Standard", host.Addin.AluDatabase.LoadUserInput("ExportBomPmp", "BomTemplate", string.Empty));
            }
        }

        [Fact]
        public void WritingMetadataRemembersTheTemplateAndTheOptions()
        {
            using (var host = new AddinHost())
            {
                host.OpenAssembly();
                host.Call("ShowMetadataPmp");
                var page = host.App.Pages.Single(p => p.Title == "Beam metadata");
                ((PropertyManagerPageComboboxClass)page.Controls[201]).UserSelect(0);
                ((PropertyManagerPageCheckboxClass)page.Controls[101]).UserCheck(true);
                page.Close(true);

                // The template chosen on the metadata page is stored under "ExportBomPmp", which
                // is the same key the export page uses.
                Assert.Equal("Standard", host.Addin.AluDatabase.LoadUserInput("ExportBomPmp", "BomTemplate", string.Empty));
                // Options are stored as text: the checked box reads back as "True", and the option
                // that was not touched reads back as "False".
                Assert.Equal("True", host.Addin.AluDatabase.LoadUserInput("MetadataPmp", "SetConfNames", string.Empty));
                Assert.Equal("False", host.Addin.AluDatabase.LoadUserInput("MetadataPmp", "UseDefaults", string.Empty));
            }
        }
    }
}
