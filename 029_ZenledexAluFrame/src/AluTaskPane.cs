/*
 * Builds the add-in's task pane, once the constructor has stored four dependencies, each of which
 * must be non-null. Get loads the "mainicon_" icons from the data folder and creates the pane. It
 * hosts a position-number tree control in the pane, built from an Alu factory that receives the
 * same beam database, data folder path and settings. It then hooks the control's highlight event
 * so the active model is redrawn. Each call to Get creates a new pane and a new control.
 */
using Zenledex;
using Zenledex.Alu;
using Zenledex.AluBom;
using Zenledex.Core;
using Zenledex.Core.Enums;
using Zenledex.Core.Sw;
using Zenledex.PosNo;
using Zenledex.Types.Equivalence.Sw;
using System;
using System.IO;
using System.Windows.Controls;

namespace Zenledex.AluFrame
{
	public class AluTaskPane
	{
		private const string IconFileBaseName	= "mainicon_";
		private const string IconFileExtension	= ".png";

		private readonly	DirectoryInfo	dataFolder;
		private readonly	IBeamDb			beamDatabase;
		private readonly	SwInstance		swInstance;
		private readonly	Settings		settings;

		internal AluTaskPane(DirectoryInfo dataFolder, IBeamDb beamDatabase, SwInstance swInstance, Settings settings)
		{
			this.dataFolder		= dataFolder ?? throw new ArgumentNullException(nameof(dataFolder));
			this.beamDatabase	= beamDatabase ?? throw new ArgumentNullException(nameof(beamDatabase));
			this.swInstance		= swInstance ?? throw new ArgumentNullException(nameof(swInstance));
			this.settings		= settings ?? throw new ArgumentNullException(nameof(settings));
		}


		/// <summary>
		/// A null result from the cast, when there is no active model or it is not a ModelDoc,
		/// skips the refresh.
		/// </summary>
		private void HandleHighlightChanged(object sender, EventArgs e)
		{
			var doc = (this.swInstance as ICadInstance).GetActiveModel() as ModelDoc;
			doc?.RefreshGraphics();
		}

		internal TaskPaneView Get()
		{
			var iconList			= new IconList(this.dataFolder.FullName, IconFileBaseName, IconFileExtension);
			TaskPaneView taskPane	= this.swInstance.CreateTaskPaneView("AluFrame Assistant", iconList);
			PosNoTreeGui posNoGui	= new PosNoTreeGui(new AluPosNoTreeFactory(this.swInstance, new SwAluAssemblyEqDetection(), this.beamDatabase, this.dataFolder.FullName, settings), this.swInstance.GetWindowHandle());

			taskPane.AddControl(posNoGui);
			posNoGui.HighlightChanged += this.HandleHighlightChanged;

			return taskPane;
		}
	}
}
