using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Drawings;
using Zenledex.Core.Wrapper.Interfaces;
using Zenledex.Core.Numerics;
using System;
using Zenledex.Core.ErrorHandling;

namespace Zenledex.Core.Wrapper
{
    /// <summary>
    /// Wrapper object for <see cref="DisplayDimension"/> object
    /// </summary>
    public sealed class DisplayDimension: IWrapper, IHasConverter<DisplayDimension>, ISelectable
    {
        /// <inheritdoc />
        object IWrapper.Data
        {
            get => SwDisplayDimension;
            // The cast throws if the object is not a SolidWorks DisplayDimension.
            set => SwDisplayDimension = (SolidWorks.Interop.sldworks.DisplayDimension) value;
        }

        /// <inheritdoc />
        IConverter<DisplayDimension> IHasConverter<DisplayDimension>.GetConverter()
        {
            return Converter;
        }
        /// <inheritdoc cref="SolidWorks.Interop.sldworks.DisplayDimension"/>
        internal SolidWorks.Interop.sldworks.DisplayDimension SwDisplayDimension;

        /// <inheritdoc cref="SolidWorks.Interop.sldworks.DisplayDimension"/>
        internal static IConverter<DisplayDimension> Converter { get; } =
            new WrapperConverter<SolidWorks.Interop.sldworks.DisplayDimension, DisplayDimension>();

        /// <inheritdoc cref="SolidWorks.Interop.sldworks.DisplayDimension.HorizontalJustification"/>
        public swTextJustification_e HorizontalJustification
        {
            get => (swTextJustification_e) SwDisplayDimension.HorizontalJustification;
            set => SwDisplayDimension.HorizontalJustification = (int) value;
        }

        /// <inheritdoc cref="SolidWorks.Interop.sldworks.DisplayDimension.VerticalJustification"/>
        public swVerticalJustification_e VerticalJustification
        {
            get => (swVerticalJustification_e)SwDisplayDimension.VerticalJustification;
            set => SwDisplayDimension.VerticalJustification = (int)value;
        }

        /// <inheritdoc cref="IDisplayDimension.ArrowSide"/>
        public swDimensionArrowsSide_e ArrowSide
        {
            get => (swDimensionArrowsSide_e) SwDisplayDimension.ArrowSide;
            set => SwDisplayDimension.ArrowSide = (int) value;
        }

        /// <inheritdoc cref="IDisplayDimension.OffsetText"/>
        public bool OffsetText
        {
            get => SwDisplayDimension.OffsetText;
            set => SwDisplayDimension.OffsetText = value;
        }

        /// <inheritdoc cref="IDisplayDimension.CenterText"/>
        public bool CenterText
        {
            get => SwDisplayDimension.CenterText;
            set => SwDisplayDimension.CenterText = value;
        }

        /// <inheritdoc cref="IDisplayDimension.Type2"/>
        public swDimensionType_e DimensionType => (swDimensionType_e) SwDisplayDimension.Type2;

        /// <summary>
        /// Returns the Annotation object associated with the dimension
        /// </summary>
        /// <remarks>
        /// Will not return the annotation of a detached dimension.
        /// </remarks>
        /// <returns><see cref="Drawings.Annotation"/></returns>
        public Drawings.Annotation GetAnnotation => Drawings.Annotation.Converter.Convert(SwDisplayDimension.GetAnnotation());

        /// <summary>
        /// Returns the associated dimension
        /// </summary>
        /// <returns><see cref="Dimension"/></returns>
        public Dimension GetDimension()
        {
            // Index 0 is the primary dimension; a chamfer dimension has a second one at index 1.
            return SwConverter.Convert<Dimension>(SwDisplayDimension.GetDimension2(0));
        }

        /// <summary>
        /// Returns the associated dimensions of a chamfer dimension
        /// </summary>
        /// <returns><see cref="ValueTuple{T1,T2}.Item1"/> is the <see cref="Dimension"/> of primary dimension
        /// <see cref="ValueTuple{T1,T2}.Item2"/> is the <see cref="Dimension"/> of secondary dimension</returns>
        public (Dimension primaryDimension, Dimension secondaryDimension) GetChamferDimensions()
        {
            // For a dimension that is not a chamfer, the second item can be null.
            return (SwConverter.Convert<Dimension>(SwDisplayDimension.GetDimension2(0)),
                SwConverter.Convert<Dimension>(SwDisplayDimension.GetDimension2(1)));
        }

        /// <summary>
        /// Gets the arrow end types of a linear dimension
        /// </summary>
        /// <param name="first">Retrieved arrow style of first object</param>
        /// <param name="second">Retrieved arrow style of second object</param>
        /// <returns><see langword="true"/> if style query successful</returns>
        public bool GetArrowHeadStyle(out swArrowStyle_e first, out swArrowStyle_e second)
        {
            // The out parameters get a value first, as the language requires before the method
            // returns.
            first = swArrowStyle_e.swNO_ARROWHEAD;
            second = swArrowStyle_e.swNO_ARROWHEAD;

            int f = 0;
            int s = 0;
            // The ref integers are cast to the enum after the call, whether or not the query
            // worked.
            bool retVal = SwDisplayDimension.GetArrowHeadStyle2(ref f, ref s);

            first = (swArrowStyle_e) f;
            second = (swArrowStyle_e) s;

            return retVal;
        }

        /// <summary>
        /// Sets the arrow end styles of a linear dimension
        /// </summary>
        /// <param name="first">Arrow style of first object</param>
        /// <param name="second">Arrow style of second object</param>
        /// <returns><see langword="true"/> if style change successful</returns>
        public bool SetArrowHeadStyle(swArrowStyle_e first, swArrowStyle_e second)
        {
            // The first argument is passed as false and both ends get their styles in one call.
            return SwDisplayDimension.SetArrowHeadStyle2(false, (int) first, (int) second);
        }

        /// <inheritdoc />
        public bool Select(bool append, SelectData selectData)
        {
            // Selection uses the dimension's selection name with the "DIMENSION" type; only the
            // mark from selectData is passed on.
            return SelectionManager.SelectById(SwDisplayDimension.GetNameForSelection(), "DIMENSION", 
                append, selectData.Mark);
        }

        /// <inheritdoc />
        public void SelectStrict(bool append, SelectData selectData)
        {
            if (!Select(append, selectData))
                throw new SolidworksException("Could not select dimension");
        }

        /// <summary>
        /// Sets the precision of the visible and radial value
        /// </summary>
        /// <param name="decimals">Desired number of decimals</param>
        public void SetPrecision(int decimals)
        {
            // The value is held to 0..8 decimals, so -1 becomes 0 and 12 becomes 8 before any call
            // to SolidWorks.
            int clampDecimals = CoreMath.Clamp(decimals, 0, 8);
            // All four precision arguments get the same value, so the primary, alternate and
            // tolerance parts all show the same number of decimals.
            SwDisplayDimension.SetPrecision3(clampDecimals, clampDecimals, clampDecimals, clampDecimals);
        }
    }
}
