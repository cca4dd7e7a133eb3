/*
 * Keeps one to-do entry as four plain strings and converts it to and from a string dictionary and
 * an XML element. Each setter stores its value and raises PropertyChanged with the property's own
 * name. The converting constructors and their serializers use the property names as keys, so
 * ToDictionary output can feed the dictionary constructor and ToXML output can feed the XElement
 * constructor. Any key or child missing on input becomes an empty string.
 */
using Zenledex.Core.GUI.ToDoManager.Resources;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;

namespace Zenledex.Core.GUI.ToDoManager.Data
{
    public class ToDoItemData : INotifyPropertyChanged
    {
        /// <summary>
        /// The parameterless constructor sets these fields to empty strings, so a default instance
        /// returns "" rather than null.
        /// </summary>
        private string severity;
        private string toDoText;
        private string category;
        private string componentReference;

        public string Severity 
        {
            get => severity;
            set
            {
                severity = value;
                OnPropertyChanged(nameof(Severity));
            }
        }

        public string ToDoText 
        {
            get => toDoText;
            set
            {
                toDoText = value;
                OnPropertyChanged(nameof(ToDoText));
            }
        }
        public string Category 
        {
            get => category;
            set
            {
                category = value;
                OnPropertyChanged(nameof(Category));
            }
        }
        public string ComponentReference 
        {
            get =>componentReference;
            set
            {
                componentReference = value;
                OnPropertyChanged(nameof(ComponentReference));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so callers can raise the notification for any property by name; it does nothing
        /// when no handler is attached.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #region Constructors
        public ToDoItemData()
        {
            severity = "";
            toDoText = "";
            category = "";
            componentReference = "";
        }

        public ToDoItemData(Dictionary<string, string> rawData)
        {
            Severity = rawData.ContainsKey(nameof(Severity)) ? rawData[nameof(Severity)] : "";
            ToDoText = rawData.ContainsKey(nameof(ToDoText)) ? rawData[nameof(ToDoText)] : "";
            Category = rawData.ContainsKey(nameof(Category)) ? rawData[nameof(Category)] : "";
            ComponentReference = rawData.ContainsKey(nameof(ComponentReference)) ? rawData[nameof(ComponentReference)] : "";
        }

        public Dictionary<string, string> ToDictionary()
        {
            return new Dictionary<string, string>
            {
                [nameof(Severity)] = Severity,
                [nameof(ToDoText)] = ToDoText,
                [nameof(Category)] = Category,
                [nameof(ComponentReference)] = ComponentReference
            };
        }

        public ToDoItemData(XElement xmlTree)
        {
            Severity = xmlTree.Element(ToDoItem.ServLabelXML)?.Value ?? "";
            ToDoText = xmlTree.Element(nameof(ToDoText))?.Value ?? "";
            Category = xmlTree.Element(nameof(Category))?.Value ?? "";
            ComponentReference = xmlTree.Element(nameof(ComponentReference))?.Value ?? "";
        }

        public XElement ToXML(string rootElementName)
        {
            return new XElement(rootElementName,
                       new XElement(nameof(Severity), Severity),
                       new XElement(nameof(ToDoText), ToDoText),
                       new XElement(nameof(Category), Category),
                       new XElement(nameof(ComponentReference), ComponentReference));
        }
        #endregion Constructors
    }
}
