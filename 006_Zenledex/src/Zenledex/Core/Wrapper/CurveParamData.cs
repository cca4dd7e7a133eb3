/*
 * Wraps a SolidWorks CurveParamData COM object and exposes its curve tag, type, end points,
 * parameter range and edge sense as typed properties, read from the COM object on each access.
 */
using System;

using Zenledex.Core;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;

namespace Zenledex.Core.Wrapper
{
    public class CurveParamData : IWrapper, IHasConverter<CurveParamData>
    {
        #region COM Object Properties
        internal SolidWorks.Interop.sldworks.CurveParamData curveParamData;

        /// <summary>
        /// Setting Data casts the value, so an object of another COM type throws
        /// InvalidCastException.
        /// </summary>
        object IWrapper.Data { get => curveParamData; set => curveParamData = (SolidWorks.Interop.sldworks.CurveParamData)value; }

        IConverter<CurveParamData> IHasConverter<CurveParamData>.GetConverter() { return Converter; }
        #endregion

        #region Wrapper Properties
        public int CurveTag { get => curveParamData.CurveTag; }

        public SolidWorks.Interop.swconst.swCurveTypes_e CurveType { get => (SolidWorks.Interop.swconst.swCurveTypes_e)curveParamData.CurveType; } 

        /// <summary>
        /// Each access reads StartPoint three times and builds a new Point from its first three
        /// entries as doubles.
        /// </summary>
        public Point StartPoint { get => new Point((double)curveParamData.StartPoint[0], (double)curveParamData.StartPoint[1], (double)curveParamData.StartPoint[2]); }

        public Point EndPoint { get => new Point((double)curveParamData.EndPoint[0], (double)curveParamData.EndPoint[1], (double)curveParamData.EndPoint[2]); }

        public double UMin { get => curveParamData.UMinValue; }

        public double UMax { get => curveParamData.UMaxValue; }

        public bool InEdgeSense { get => curveParamData.Sense; }

        /// <summary>
        /// One shared converter instance serves every wrapper and is returned through GetConverter.
        /// </summary>
        internal static IConverter<CurveParamData> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.CurveParamData, CurveParamData>();
        #endregion
    }
}
