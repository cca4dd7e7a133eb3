/*
 * Holds six facade outline settings, and each property setter stores its value and raises
 * PropertyChanged with the property's name. The XElement constructor and SaveElement form a round
 * trip. SaveElement writes a root element whose text content is CurrentVersion, followed by one
 * child per setting. The constructor reads the same child names back and keeps the default for any
 * child that is missing or cannot be parsed. The constructor assigns the fields directly,
 * bypassing the setters, so loading raises no change events.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Zenledex.FacadeLibrary.Facade
{
    /// <summary>
    /// Offsets of the facade outline (width and length, each side on its own), the offset along the normal
    /// and whether openings are cut.
    /// </summary>
    public class SketchSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// SaveElement writes this as the root element's text, but the constructor never reads it
        /// back.
        /// </summary>
        public static readonly Version CurrentVersion = new Version(0, 1);

        public static class LookUp
        {
            public const string RootName = "SketchSettings";
        }

        private double positivWidthOffset;
        private double negativWidthOffset;
        private double positivLengthOffset;
        private double negativLengthOffset;
        private double normalOffset;
        /// <summary>
        /// Cuts default to on and all offsets to 0, so an element without these children yields
        /// those values.
        /// </summary>
        private bool isCreateCuts = true;

        public double PositivWidthOffset { get => positivWidthOffset; set { positivWidthOffset = value; OnPropertyChanged(nameof(PositivWidthOffset)); } }
        public double NegativWidthOffset { get => negativWidthOffset; set { negativWidthOffset = value; OnPropertyChanged(nameof(NegativWidthOffset)); } }
        public double PositivLengthOffset { get => positivLengthOffset; set { positivLengthOffset = value; OnPropertyChanged(nameof(PositivLengthOffset)); } }
        public double NegativLengthOffset { get => negativLengthOffset; set { negativLengthOffset = value; OnPropertyChanged(nameof(NegativLengthOffset)); } }
        public double NormalOffset { get => normalOffset; set { normalOffset = value; OnPropertyChanged(nameof(NormalOffset)); } }
        public bool IsCreateCuts { get => isCreateCuts; set { isCreateCuts = value; OnPropertyChanged(nameof(IsCreateCuts)); } }

        public SketchSettings()
        {
        }

        /// <summary>
        /// Accepts the SketchSettings element itself or any element containing one; missing values keep their defaults.
        /// </summary>
        public SketchSettings(XElement element)
        {
            if (element.Name != LookUp.RootName)
            {
                // A wrapper element is searched at any depth and its first SketchSettings is used;
                // if none is found, element stays as it was, the next check fails and every value
                // keeps its default.
                element = element.Descendants(LookUp.RootName).FirstOrDefault() ?? element;
            }
            if (element.Name == LookUp.RootName)
            {
                positivWidthOffset = ReadDouble(element, nameof(PositivWidthOffset), positivWidthOffset);
                negativWidthOffset = ReadDouble(element, nameof(NegativWidthOffset), negativWidthOffset);
                positivLengthOffset = ReadDouble(element, nameof(PositivLengthOffset), positivLengthOffset);
                negativLengthOffset = ReadDouble(element, nameof(NegativLengthOffset), negativLengthOffset);
                normalOffset = ReadDouble(element, nameof(NormalOffset), normalOffset);
                XElement cuts = element.Element(nameof(IsCreateCuts));
                if (cuts != null)
                {
                    // Unlike the offsets, this element is not read through a fallback, so text
                    // that is not a boolean throws here instead of keeping the default.
                    isCreateCuts = (bool)cuts;
                }
            }
        }

        private static double ReadDouble(XElement element, string name, double defaultValue)
        {
            XElement child = element.Element(name);
            // Commas are turned into points before the invariant parse, so "1,5" reads as 1.5;
            // text that still fails to parse returns defaultValue.
            return child != null && double.TryParse(child.Value.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double value) ? value : defaultValue;
        }

        /// <summary>
        /// Offsets are written with the invariant culture so that ReadDouble parses them back
        /// unchanged, for example 2.5 is written as "2.5" and never "2,5".
        /// </summary>
        public XElement SaveElement => new XElement(LookUp.RootName, CurrentVersion,
            new XElement(nameof(PositivWidthOffset), positivWidthOffset.ToString(CultureInfo.InvariantCulture)),
            new XElement(nameof(NegativWidthOffset), negativWidthOffset.ToString(CultureInfo.InvariantCulture)),
            new XElement(nameof(PositivLengthOffset), positivLengthOffset.ToString(CultureInfo.InvariantCulture)),
            new XElement(nameof(NegativLengthOffset), negativLengthOffset.ToString(CultureInfo.InvariantCulture)),
            new XElement(nameof(NormalOffset), normalOffset.ToString(CultureInfo.InvariantCulture)),
            new XElement(nameof(IsCreateCuts), isCreateCuts));

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // The null check lets setters run while no one is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
