/*
 * Wraps a SolidWorks triad manipulator, converting its SolidWorks point and vector objects to and
 * from the Zenledex Point and Vector types on every access. TriadCoordinateSystem combines the
 * three axes and the origin into one CoordinateSystem, so a whole placement can be read or written
 * in one step. Colours are converted to Win32 values before they are passed on.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.Drawing;
using Point = Zenledex.Core.Numerics.Point;

namespace Zenledex.Core.Wrapper.Manipulator
{
    public class TriadManipulator : IWrapper, IHasConverter<TriadManipulator>
    {
        private SolidWorks.Interop.sldworks.TriadManipulator swTriadManipulator;

        /// <summary>
        /// Settable only inside the assembly; nothing in this class assigns it.
        /// </summary>
        public Manipulator Manipulator { get; internal set; }

        object IWrapper.Data
        {
            get => swTriadManipulator;
            set => swTriadManipulator = (SolidWorks.Interop.sldworks.TriadManipulator)value;
        }

        internal static IConverter<TriadManipulator> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.TriadManipulator, TriadManipulator>();

        IConverter<TriadManipulator> IHasConverter<TriadManipulator>.GetConverter() => Converter;

        #region SW Properties

        public swManipulatorCursor_e Cursor
        {
            // Write-only: the property has no getter, so the current cursor cannot be read back
            // through this wrapper.
            set => swTriadManipulator.Cursor = (Int32)value;
        }

        public swTriadManipulatorDoNotShow_e DoNotShow
        {
            get => (swTriadManipulatorDoNotShow_e)swTriadManipulator.DoNotShow;
            set => swTriadManipulator.DoNotShow = (Int32)value;
        }

        public Point Origin
        {
            get => swTriadManipulator.Origin.ToPoint();
            set => swTriadManipulator.Origin = value.ToMathPoint();
        }

        public Point PreviousDragPoint
        {
            get => swTriadManipulator.PreviousDragPoint.ToPoint();
        }

        public Vector XAxis
        {
            get => swTriadManipulator.XAxis.ToVector();
            set => swTriadManipulator.XAxis = value.ToMathVector();
        }

        public Vector YAxis
        {
            get => swTriadManipulator.YAxis.ToVector();
            set => swTriadManipulator.YAxis = value.ToMathVector();
        }

        public Vector ZAxis
        {
            get => swTriadManipulator.ZAxis.ToVector();
            set => swTriadManipulator.ZAxis = value.ToMathVector();
        }

        /// <summary>
        /// Easy access to triad manipulator orientation and origin point
        /// </summary>
        public CoordinateSystem TriadCoordinateSystem
        {
            // Each axis and the origin are fetched and converted separately, so building the
            // system takes four SolidWorks reads.
            get => new CoordinateSystem(XAxis, YAxis, ZAxis, Origin);
            // Tuple assignment evaluates all four values from value first, then sets XAxis, YAxis,
            // ZAxis and Origin in that order, each as a separate SolidWorks write.
            set => (XAxis, YAxis, ZAxis, Origin) = (value.XAxis, value.YAxis, value.ZAxis, value.Origin);
        }

        #endregion

        #region SW-Functions

        /// <summary>
        /// ColorTranslator.ToWin32 packs the colour as 0x00BBGGRR, so Color.Red (R 255, G 0, B 0)
        /// is sent as 255 and Color.Blue as 0xFF0000; alpha is dropped.
        /// </summary>
        public void SetColorRefAtIndex(swTriadManipulatorControlPoints_e index, Color color)
            => swTriadManipulator.SetColorRefAtIndex((Int32)index, ColorTranslator.ToWin32(color));

        public Boolean UpdatePosition()
            => swTriadManipulator.UpdatePosition();

        public void UpdateScale(Double scale)
            => swTriadManipulator.UpdateScale(scale);

        #endregion
    }
}
