/*
 * Maps the NcFileExtension enum to the file suffix, including the leading dot, that is appended to
 * generated NC file names.
 */
using System.Windows;
using DStVAssistant.NumericalControl.Markings;
using DStVAssistant.NumericalControl.NcBeams;
using DStVAssistant.ProfileDatabase;
using DStVAssistant.Settings;
using Zenledex.Core;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Numerics;
using static Zenledex.Core.Solidworks;
using Zenledex.Core.Wrapper;
using Zenledex.MetaData.PositionNumbers;
using Zenledex.NumericalControl.DSTV;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.NumericalControl.DSTV.Document;
using Zenledex.NumericalControl.ProfileDetection;
using Zenledex.Part;
using log4net;
using Window = System.Windows.Window;

namespace DStVAssistant.NumericalControl.GUI
{
	internal static class NcFileExtensionExtensions
	{
		/// <summary>
		/// Callers can concatenate the result directly onto a base name, since the dot is part of
		/// the returned string.
		/// </summary>
		internal static string ToExtension(this NcFileExtension fileExtension)
		{
			switch (fileExtension)
			{
				case NcFileExtension.Nc:
					return ".nc";
				case NcFileExtension.Nc1:
					return ".nc1";
				// Any value other than Nc1 falls back to ".nc", including integers cast to the
				// enum that match no named member.
				default:
					return ".nc";
			}
		}
	}
}
