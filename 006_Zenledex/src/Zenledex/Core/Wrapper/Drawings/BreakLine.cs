/*
 * Wraps a SolidWorks drawing break line. Its properties and its two line positions read and write
 * the interop object in SwBreakLine, GetView returns the owning view as a View wrapper, and
 * selection follows the same Select and SelectStrict pair used by the other drawing wrappers. One
 * static property toggles an application-wide user preference instead of touching the break line.
 */
using System;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Interfaces;

namespace Zenledex.Core.Wrapper.Drawings
{
    public sealed class BreakLine : IWrapper, IHasConverter<BreakLine>, ISelectable
    {
        internal SolidWorks.Interop.sldworks.BreakLine SwBreakLine;
        public static bool AlignOnProjectedViews
        {
            // Reads and writes a user preference on Solidworks.SwApp rather than this break line,
            // so the value is shared by every BreakLine and needs no instance.
            get => Solidworks.SwApp.GetUserPreferenceToggle(
                    (int)swUserPreferenceToggle_e.swAlignBreakLinesOnProjectedViews);
            set => Solidworks.SwApp.SetUserPreferenceToggle(
                    (int)swUserPreferenceToggle_e.swAlignBreakLinesOnProjectedViews, value);
        }
        object IWrapper.Data
        {
            get => SwBreakLine;
            set => SwBreakLine = (SolidWorks.Interop.sldworks.BreakLine)value;
        }
        IConverter<BreakLine> IHasConverter<BreakLine>.GetConverter() => Converter;

        internal static IConverter<BreakLine> Converter { get; } =
            new WrapperConverter<SolidWorks.Interop.sldworks.BreakLine,
                BreakLine>();


        public bool BreakSketchBlocks
        {
            get => SwBreakLine.BreakSketchBlocks;
            set => SwBreakLine.BreakSketchBlocks = value;
        }
        public string Layer
        {
            get => SwBreakLine.Layer;
            set => SwBreakLine.Layer = value;
        }
        public swBreakLineOrientation_e Orientation => (swBreakLineOrientation_e)SwBreakLine.Orientation;
        public int ShapeIntensity
        {
            get => SwBreakLine.ShapeIntensity;
            // The value passes through CoreMath.Clamp with bounds 1 and 5 before it reaches the
            // interop object.
            set => SwBreakLine.ShapeIntensity = CoreMath.Clamp(value, 1, 5);
        }
        public swBreakLineStyle_e Style
        {
            get => (swBreakLineStyle_e)SwBreakLine.Style;
            set => SwBreakLine.Style = (int)value;
        }


        public double GetPosition(LineIndex index)
        {
            // The enum's underlying value is the index passed on: First is 0, Second is 1.
            return SwBreakLine.GetPosition((int)index);
        }

        public bool SetPosition(double firstLinePosition, double secondLinePosition)
        {
            return SwBreakLine.SetPosition(firstLinePosition, secondLinePosition);
        }

        public View GetView()
        {
            // The converted result is cast with as, so anything that is not a View yields null
            // rather than an exception.
            return View.Converter.Convert(SwBreakLine.GetView()) as View;
        }

        public bool Select(bool append, SelectData selectData)
        {
            return SwBreakLine.Select(append, selectData.selectData);
        }

        public void SelectStrict(bool append, SelectData selectData)
        {
            if (!Select(append, selectData))
            {
                throw new SolidworksException("Could not select BreakLine");
            }
        }


        /// <summary>
        /// Names the two lines of a break for GetPosition; SetPosition instead takes both positions
        /// in one call.
        /// </summary>
        public enum LineIndex
        {
            First,
            Second
        }
    }
}
