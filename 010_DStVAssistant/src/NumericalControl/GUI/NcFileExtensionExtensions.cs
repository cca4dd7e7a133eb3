using System.Windows;
using DStVAssistant.Contexts;
using DStVAssistant.NumericalControl.Costing;
using DStVAssistant.NumericalControl.Markings;
using DStVAssistant.NumericalControl.NcBeams;
using DStVAssistant.ProfileDatabase;
using DStVAssistant.Settings;
using Zenledex.AssemblyAutomation.MultipleDocuments;
using Zenledex.Core;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Numerics;
using static Zenledex.Core.Solidworks;
using Zenledex.Core.Wrapper;
using Zenledex.Assembly;
using Zenledex.CommentHandler;
using Zenledex.CommentHandler.GapSize.AdditionalInformation;
using Zenledex.CommentHandler.WorkshopPlanning;
using Zenledex.Exceptions;
using Zenledex.GUI.DataAccess;
using Zenledex.GUI.Toolkit;
using Zenledex.GUI.Toolkit.ControlCommands;
using Zenledex.GUI.Views.Base;
using Zenledex.Logging;
using Zenledex.MetaData.PositionNumbers;
using Zenledex.NumericalControl.DSTV;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.NumericalControl.DSTV.Document;
using Zenledex.NumericalControl.DSTV.Document.StatementParser;
using Zenledex.NumericalControl.Exceptions;
using Zenledex.NumericalControl.GeometryResolution;
using Zenledex.NumericalControl.ProfileDetection;
using Zenledex.Part;
using Zenledex.Settings;
using log4net;
using swxfRefPlane = Zenledex.MetaData.PositionNumbers.Plane;
using Window = System.Windows.Window;

namespace DStVAssistant.NumericalControl.GUI
{
	/// <summary>
	/// Maps the extension setting to the file suffix including its dot.
	/// </summary>
	internal static class NcFileExtensionExtensions
	{
		internal static string ToExtension(this NcFileExtension fileExtension)
		{
			switch (fileExtension)
			{
				case NcFileExtension.Nc:
					return ".nc";
				case NcFileExtension.Nc1:
					return ".nc1";
				// Any unknown value falls back to ".nc", so a newly added enum member needs its
				// own case here.
				default:
					return ".nc";
			}
		}
	}
}
