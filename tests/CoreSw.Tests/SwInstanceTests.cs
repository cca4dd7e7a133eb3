/*
 * Tests the connection to the CAD host through an in-process SldWorksClass. It covers the XML
 * attribute definition registered on connect, a toolbar with a flyout whose callbacks reach an
 * add-in object, attributes and custom properties of an opened part, and the year derived from the
 * host revision. Each test gets a new host and SwInstance from the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Xunit;
using Zenledex.Core;
using Zenledex.Core.Enums;
using Zenledex.Core.Sw;
using Zenledex.Core.Sw.Pmps;
using Zenledex.Errors;

namespace CoreSw.Tests
{
    /// <summary>
    /// Given to the instance as its error handler, so an exception inside a host callback is
    /// rethrown wrapped and fails the test.
    /// </summary>
    public class ThrowingHandler : IHandleException
    {
        public void Handle(Exception e) => throw new Exception("Unexpected exception in a callback.", e);
    }

    /// <summary>
    /// The add-in side of the callbacks: opens flyouts through the instance and records commands.
    /// </summary>
    public class CallbackTarget
    {
        public SwInstance Instance;
        public readonly List<string> Calls = new List<string>();

        /// <summary>
        /// The host reaches this through the callback text OpenFlyout(bom), and the method passes
        /// the key on to the instance.
        /// </summary>
        public void OpenFlyout(string key) => Instance.OpenFlyout(key);
        public void ExportBom() => Calls.Add("ExportBom");
        public void ShowSettings() => Calls.Add("ShowSettings");
    }

    public class SwInstanceTests
    {
        private readonly SldWorksClass app = new SldWorksClass();
        private readonly SwInstance instance;

        public SwInstanceTests() => instance = new SwInstance(app, new ThrowingHandler(), 7);

        [Fact]
        public void ConnectingRegistersTheXmlAttributeDefinition()
        {
            // Constructing the instance is enough here: the test expects SSPXmlAttribute to be
            // registered already, with the string parameter XmlTree.
            var definition = app.AttributeDefinitions["SSPXmlAttribute"];
            Assert.True(definition.Registered);
            Assert.Equal((int)swParamType_e.swParamTypeString, definition.Parameters["XmlTree"]);
            Assert.NotNull(instance.Modeler);
        }

        [Fact]
        public void ToolbarWithFlyoutRunsItemCallbacksThroughTheCallbackTarget()
        {
            var target = new CallbackTarget { Instance = instance };
            // Item callback names such as ShowSettings and ExportBom are method names on this
            // target.
            instance.SetAddinCallbackTarget(target);
            var icons = new IconList(Path.GetTempPath(), "icon", ".png");
            var toolbar = new Toolbar1(3, "Frame", "Frame tools", icons, icons, new List<ModelType> { ModelType.Assembly });
            toolbar.AddDefaultItem(10, "Settings", "Settings", 0, "ShowSettings", "EnableAlways", ToolbarTextPosition.BelowIcon);
            toolbar.AddSpacer();
            var flyout = new Flyout1(20, "BOM", "Bill of materials", icons, ToolbarTextPosition.RightFromIcon, "bom", "EnableAlways");
            flyout.AddItem(21, "Export", "Export the BOM", 1, "ExportBom", "EnableAlways");
            toolbar.AddFlyout(flyout);

            instance.AddToolbar1(toolbar);

            var group = app.CommandManager.Groups.Single(g => g.UserId == 3);
            // The spacer shows up as an item with a null name and is followed by the flyout's
            // item. Only named items must have a positive command id.
            Assert.Equal(new[] { "Settings", null, "Export" }, group.Items.Select(i => i.Name));
            Assert.All(group.Items.Where(i => i.Name != null), i => Assert.True(i.CommandId > 0));
            var apiFlyout = app.CommandManager.Flyouts.Single(f => f.UserId == 20);
            Assert.Equal("OpenFlyout(bom)", apiFlyout.Callback);
            Assert.Equal(2, app.CommandManager.Tabs.Single().Boxes.Count);

            // The host opens the flyout through its callback, then the user clicks its item.
            app.CallAddinCallback(apiFlyout.Callback);
            Assert.Equal("ExportBom", apiFlyout.Items.Single().Callback);
            // The flyout's callback opens it first. Then its item's callback runs ExportBom and
            // the default item's callback runs ShowSettings, so the calls are recorded in that
            // order.
            app.CallAddinCallback(apiFlyout.Items.Single().Callback);
            app.CallAddinCallback(group.Items[0].Callback);
            Assert.Equal(new[] { "ExportBom", "ShowSettings" }, target.Calls);
        }

        [Fact]
        public void XmlAttributeAndCustomPropertiesAreWrittenAndReadBack()
        {
            string path = Path.Combine(Path.GetTempPath(), "CoreSwTests.sldprt");
            // The empty file gives the open call a real path. The part with that path is put in
            // the host's document list so that opening can find it.
            File.WriteAllText(path, string.Empty);
            app.Documents.Add(new PartDocClass(path));
            var model = instance.OpenModelFile(new FileInfo(path), false, true);
            Assert.Equal(ModelType.Part, model.GetModelType());

            var attribute = model.AddAttribute("Frame-Data");
            attribute.SetContent("<frame><beam id=\"1\"/></frame>");
            Assert.Equal("<frame><beam id=\"1\"/></frame>", model.GetAttributeByName("Frame-Data").GetContent());
            Assert.Equal(new[] { "Frame-Data" }, model.GetAttributes().Select(a => a.GetName()));
            // Attribute names are unique per model, so adding the same name again throws
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => model.AddAttribute("Frame-Data"));

            var properties = model.GetCustomProperties();
            properties.SetStringProperty("Material", "AlMgSi0.5", false);
            // The last argument allows overwriting: true replaces the earlier value, while false
            // on an existing key throws InvalidOperationException.
            properties.SetStringProperty("Material", "S235", true);
            Assert.Equal("S235", properties.GetStringEnty("Material"));
            Assert.Equal(new[] { "Material" }, properties.GetEntryKeys(CustomPropertyType.Text));
            Assert.Throws<InvalidOperationException>(() => properties.SetStringProperty("Material", "S355", false));
            properties.DeleteEntry("Material");
            Assert.Null(properties.GetStringEnty("Material"));
        }

        [Theory]
        [InlineData("31.0.0", "2023")]
        [InlineData("30.1.0", "2022")]
        public void YearVersionComesFromTheHostsRevision(string revision, string year)
        {
            app.Revision = revision;
            // Per the cases, major revision 31 gives 2023 and 30 gives 2022, and the minor parts
            // do not affect the result.
            Assert.Equal(year, instance.GetYearVersion());
        }

        [Theory]
        [InlineData("31.0")]
        [InlineData("x.0.0")]
        public void MalformedRevisionIsACallError(string revision)
        {
            app.Revision = revision;
            // A revision with only two parts, or with a non-numeric major part, fails with
            // CadCallException.
            Assert.Throws<Zenledex.Core.Exceptions.CadCallException>(() => instance.GetYearVersion());
        }
    }
}
