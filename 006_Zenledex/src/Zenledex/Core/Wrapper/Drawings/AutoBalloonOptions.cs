/*
 * Wraps the SolidWorks auto-balloon options object, exposing each of its settings as a read-write
 * property that goes straight to the interop object in swAutoBalloonOptions with no caching, so
 * every read reflects the live value. Integer-coded settings are surfaced as swconst enums by
 * casting in both directions. FirstItem crosses between the Component wrapper and its interop
 * component. The interop object is attached through the IWrapper.Data setter and must be set
 * before any property is used, since every accessor dereferences it.
 */
using Zenledex.Core.Wrapper.Base;

namespace Zenledex.Core.Wrapper.Drawings
{
    public sealed class AutoBalloonOptions : IWrapper, IHasConverter<AutoBalloonOptions>
    {
        /// <summary>
        /// Filled through IWrapper.Data; the explicit cast in that setter throws if the supplied
        /// object is not an interop AutoBalloonOptions.
        /// </summary>
        internal SolidWorks.Interop.sldworks.AutoBalloonOptions swAutoBalloonOptions { get; set; }
        object IWrapper.Data
        {
            get => swAutoBalloonOptions;
            set => swAutoBalloonOptions = (SolidWorks.Interop.sldworks.AutoBalloonOptions)value;
        }
        IConverter<AutoBalloonOptions> IHasConverter<AutoBalloonOptions>.GetConverter() => Converter;

        /// <summary>
        /// One converter instance is shared by all wrappers of this type and is also what
        /// IHasConverter returns.
        /// </summary>
        internal static IConverter<AutoBalloonOptions> Converter { get; } =
            new WrapperConverter<SolidWorks.Interop.sldworks.AutoBalloonOptions,
                AutoBalloonOptions>();


        // Properties
        public double CustomSize
        {
            get => swAutoBalloonOptions.CustomSize;
            set => swAutoBalloonOptions.CustomSize = value;
        }
        public SolidWorks.Interop.swconst.swEditBalloonOption_e EditBalloonOption
        {
            // The interop property is an int; the cast only relabels the number, so a code not
            // named in swEditBalloonOption_e still comes through as an unnamed enum value, and the
            // setter sends the enum's integer back unchanged.
            get => (SolidWorks.Interop.swconst.swEditBalloonOption_e)swAutoBalloonOptions.EditBalloonOption;
            set => swAutoBalloonOptions.EditBalloonOption = (int)value;
        }
        public bool EditBalloons
        {
            get => swAutoBalloonOptions.EditBalloons;
            set => swAutoBalloonOptions.EditBalloons = value;
        }
        public Component FirstItem
        {
            // Reading wraps the interop component through Component.Converter; writing unwraps the
            // given Component to its SwComponent, so the setter needs a non-null wrapper.
            get => Component.Converter.Convert(swAutoBalloonOptions.FirstItem);
            set => swAutoBalloonOptions.FirstItem = value.SwComponent;
        }
        public bool IgnoreMultiple
        {
            get => swAutoBalloonOptions.IgnoreMultiple;
            set => swAutoBalloonOptions.IgnoreMultiple = value;
        }
        public bool InsertMagneticLine
        {
            get => swAutoBalloonOptions.InsertMagneticLine;
            set => swAutoBalloonOptions.InsertMagneticLine = value;
        }
        public int ItemNumberIncrement
        {
            get => swAutoBalloonOptions.ItemNumberIncrement;
            set => swAutoBalloonOptions.ItemNumberIncrement = value;
        }
        public int ItemNumberStart
        {
            get => swAutoBalloonOptions.ItemNumberStart;
            set => swAutoBalloonOptions.ItemNumberStart = value;
        }
        public SolidWorks.Interop.swconst.swBalloonItemNumbersOrder_e ItemOrder
        {
            get => (SolidWorks.Interop.swconst.swBalloonItemNumbersOrder_e)swAutoBalloonOptions.ItemOrder;
            set => swAutoBalloonOptions.ItemOrder = (int)value;
        }
        public string LayerName
        {
            // The interop property is spelled Layername; the wrapper exposes it as LayerName.
            get => swAutoBalloonOptions.Layername;
            set => swAutoBalloonOptions.Layername = value;
        }
        public SolidWorks.Interop.swconst.swBalloonLayoutType_e Layout
        {
            get => (SolidWorks.Interop.swconst.swBalloonLayoutType_e)swAutoBalloonOptions.Layout;
            set => swAutoBalloonOptions.Layout = (int)value;
        }
        public bool LeaderAttachmentToFaces
        {
            get => swAutoBalloonOptions.LeaderAttachmentToFaces;
            set => swAutoBalloonOptions.LeaderAttachmentToFaces = value;
        }
        public string LowerText
        {
            get => swAutoBalloonOptions.LowerText;
            set => swAutoBalloonOptions.LowerText = value;
        }
        public SolidWorks.Interop.swconst.swBalloonTextContent_e LowerTextContent
        {
            get => (SolidWorks.Interop.swconst.swBalloonTextContent_e)swAutoBalloonOptions.LowerTextContent;
            set => swAutoBalloonOptions.LowerTextContent = (int)value;
        }
        public string UpperText
        {
            get => swAutoBalloonOptions.UpperText;
            set => swAutoBalloonOptions.UpperText = value;
        }
        public SolidWorks.Interop.swconst.swBalloonTextContent_e UpperTextContent
        {
            get => (SolidWorks.Interop.swconst.swBalloonTextContent_e)swAutoBalloonOptions.UpperTextContent;
            set => swAutoBalloonOptions.UpperTextContent = (int)value;
        }
        public bool ReverseDirection
        {
            get => swAutoBalloonOptions.ReverseDirection;
            set => swAutoBalloonOptions.ReverseDirection = value;
        }
        public SolidWorks.Interop.swconst.swBalloonFit_e Size
        {
            get => (SolidWorks.Interop.swconst.swBalloonFit_e)swAutoBalloonOptions.Size;
            set => swAutoBalloonOptions.Size = (int)value;
        }
        public SolidWorks.Interop.swconst.swBalloonStyle_e Style
        {
            get => (SolidWorks.Interop.swconst.swBalloonStyle_e)swAutoBalloonOptions.Style;
            set => swAutoBalloonOptions.Style = (int)value;
        }
    }
}
