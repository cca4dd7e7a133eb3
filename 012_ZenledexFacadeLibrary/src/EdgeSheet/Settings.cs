/*
 * Holds the IsCutAtEnd flag for an edge sheet, raises PropertyChanged each time it is assigned,
 * and saves it to or reads it from an EdgeSheetSettings element.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using Zenledex.FacadeLibrary.Facade.Interface;

namespace Zenledex.FacadeLibrary.EdgeSheet
{
    public class Settings : INotifyPropertyChanged, ISerializable
    {
        public static readonly Version CurrentVersion = new Version(0,1);

        public static class LookUp
        {
            public const string RootName = "EdgeSheetSettings";
            public const string IsCutAtEnd = "IsCutAtEnd";
        }

        /// <summary>
        /// Defaults to true. That default is kept when loaded data lacks the element.
        /// </summary>
        private bool isCutAtEnd = true;

        public bool IsCutAtEnd
        {
            get
            {
                return isCutAtEnd;
            }
            set
            {
                isCutAtEnd = value;
                OnPropertyChanged(nameof(IsCutAtEnd));
            }
        }
        public Settings()
        {
        }

        /// <summary>
        /// Uses element itself or the first EdgeSheetSettings element below it. If neither is
        /// found, the default stays.
        /// </summary>
        public Settings(XElement element)
        {
            {
            if (element.Name != LookUp.RootName)
                {
                    var tmp = element.Descendants(LookUp.RootName).FirstOrDefault();
                    if (tmp != null)
                    {
                        element = tmp;
                    }
                }

                if (element.Name == LookUp.RootName)
                {
                    var isCutAtEndElement = element.Descendants(LookUp.IsCutAtEnd).FirstOrDefault();
                    if (isCutAtEndElement != null)
                    {
                        // The explicit XElement-to-bool conversion accepts XML boolean text such
                        // as true, false, 1 or 0, and throws FormatException on anything else.
                        isCutAtEnd = (bool)isCutAtEndElement;
                    }

                }
            }
        }

        public string Identifier
        {
            get
            {
                return "EdgeSheetSettings";
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propteryName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propteryName));
        }

        public XElement SaveElement => CreateSaveString();

        /// <summary>
        /// Writes the flag as true or false text, which the reading constructor converts back. The
        /// root's text is CurrentVersion.
        /// </summary>
        private XElement CreateSaveString()
        {
            var element = new XElement(LookUp.RootName, CurrentVersion);
            element.Add(new XElement(LookUp.IsCutAtEnd, IsCutAtEnd));
            return element;
        }
    }
}
