/*
 * Drives bracing and preset view models against the service in the "service" collection. Some
 * commands finish in the background, so their results are polled with WaitFor rather than checked
 * right away.
 */
using ProfileManager.GUI.Bracing.ViewModels;
using ProfileManager.GUI.Preset.ViewModels;
using ProfileManager.Service.Access.Bracing;
using ProfileManager.Service.Access.Helper;
using ProfileManager.Service.Access.Misc.Preset;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using Zenledex.Core.GUI;

namespace ProfileManager.Tests
{
    [Collection("service")]
    public class ViewModelTests
    {
        private static void WaitFor(Func<bool> condition)
        {
            // Checks up to 100 times, 50 ms apart, so about five seconds in all.
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(50);
            // Checks again after the loop so that a timeout fails the test.
            Assert.True(condition());
        }

        [Fact]
        public void BracingPageExportsDeletesAndImportsBracings()
        {
            Assert.True(BracingControlller.AddPreset(new Models.Bracing.Bracing { Name = "K-Brace", AssemblyFile = "kbrace.sldasm" }));
            var page = new BracingDatabaseDeleteViewModel();
            // Export stays disabled until an export path is set.
            Assert.False(page.ExportAll.CanExecute(null));

            page.ExportPath = ServiceFixture.TempDir();
            page.ExportAll.Execute(null);
            var file = Path.Combine(page.ExportPath, "Bracings.xml");
            Assert.True(File.Exists(file));

            page.Bracings.Single(B => B.Name == "K-Brace").Delete.Execute(null);
            // Deletion finishes in the background, so the test waits for the item to leave the
            // list.
            WaitFor(() => page.Bracings.All(B => B.Name != "K-Brace"));

            page.ImportPath = file;
            // Setting the import path enables the import command.
            Assert.True(page.Import.CanExecute(null));
            page.Import.Execute(null);
            Assert.Equal("kbrace.sldasm", page.Bracings.Single(B => B.Name == "K-Brace").Bracing.AssemblyFile);
        }

        [Fact]
        public void EditedPresetValuesAreSaved()
        {
            var settings = new JointSettings { Bolt = "M20", Rows = 1 };
            Assert.True(PresetController.AddPreset(new PresetBuilder("Edited", settings, "EditedJoint").GetPreset()));
            var preset = PresetController.GetPresetByTypeAndName("EditedJoint", "Edited").Result;

            var editor = new EditPresetViewModel(preset);
            // Builds the setting view models by hand: Int data gets an int editor and any other
            // type the general one.
            editor.PresetSettings = new ObservableRangeCollection<PresetDataViewModelBase>();
            foreach (var data in preset.PresetDatas)
                editor.PresetSettings.Add(data.Data.Type == Models.Misc.Preset.DataType.Int ? new PresetDataIntViewModel(data) : (PresetDataViewModelBase)new PresetDataViewModel(data));
            ((PresetDataIntViewModel)editor.PresetSettings.Single(S => S is PresetDataIntViewModel)).IntValue = 6;
            editor.Save();

            // Waits until the stored preset holds Rows as "6".
            WaitFor(() => PresetController.GetPresetByTypeAndName("EditedJoint", "Edited").Result.PresetDatas.Any(PD => PD.Data.Name == "Rows" && PD.Value == "6"));
        }
    }
}
