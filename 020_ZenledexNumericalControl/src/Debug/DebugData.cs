using Zenledex.Core.Common.Geometry;
using Zenledex.NumericalControl.DSTV;
using System;
using System.Collections.Generic;

namespace Zenledex.NumericalControl.Debug
{
    // The DebugData class is used to inject the value of Viewer.
    public static class DebugData
    {
        /// <summary>
        /// Optional viewers stay null unless set from outside.
        /// </summary>
        public static IGeometryViewer Viewer { get; set; } = null;

        public static Dictionary<ViewDirection, IGeometryViewer> PlateViewer { get; } = new Dictionary<ViewDirection, IGeometryViewer>();
        public static Func<IBody, IGeometryViewer> GeometryViewerCreator = null;
    }
}
