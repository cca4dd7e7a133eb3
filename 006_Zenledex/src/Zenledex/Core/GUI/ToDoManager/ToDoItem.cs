/*
 * Represents one entry in the to-do tree view: a severity, text, category and a list of persisted
 * component references, with the severity also picking a traffic-light icon. The reference-taking
 * constructors first run the basic constructor. They then chain component selection onto OnFocus
 * and clearing onto FocusLost, which run when the tree item gains or loses selection. For a
 * non-empty list they also register a zoom-to-selection action in RegisterToContext. Setters raise
 * PropertyChanged using the XML label constants, whose text equals the property names.
 */
using Zenledex.Core.GUI.ToDoManager.Resources;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.IO;
using Component = Zenledex.Core.Wrapper.Component;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.GUI.ToDoManager
{
    public class ToDoItem: INotifyPropertyChanged 
    {
        public delegate List<ToDoItem> ExpansionCallback(object arguments);
        /// <summary>
        /// Called when Tree View item is selected
        /// </summary>
        public Action OnFocus;
        /// <summary>
        /// Called when Tree View item is no longer selected
        /// </summary>
        public Action FocusLost;

        public enum ToDoSeverity { Information, Warning, Error };
        /// <summary>
        /// Public field; assigning it directly bypasses the Severity setter, so no PropertyChanged
        /// is raised.
        /// </summary>
        public ToDoSeverity severity;
        private string toDoText;
        private string category;
        private List<PersistReference> componentReferences;

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #region Labels of Properties for XML File Format
        public const string ServLabelXML = "Severity";
        public const string TextLabelXML = "ToDoText";
        public const string CatLabelXML = "Category";
        public const string RefLabelXML = "ComponentReferences";
        #endregion Labels of Properties for XML File Format
        #region Properties
        public string ToDoText
        {
            get { return toDoText; }
            set
            {
                toDoText = value;
                OnPropertyChanged(TextLabelXML);
            }
        }

        public string Category
        {
            get { return category; }
            set
            {
                category = value;
                OnPropertyChanged(CatLabelXML);
            }
        }

        public ToDoSeverity Severity
        {
            get { return severity; }
            set
            {
                severity = value;
                OnPropertyChanged(ServLabelXML);
            }
        }

        public List<PersistReference> ComponentReferences
        {
            get { return componentReferences; }
            set
            {
                componentReferences = value;
                OnPropertyChanged(RefLabelXML);
            }
        }

        /// <summary>
        /// Information maps to green, Error to red, and Warning or any value outside the enum to
        /// yellow. No change notice is raised for IconSource when Severity changes.
        /// </summary>
        public string IconSource
        {
            get
            {
                switch (Severity)
                {
                    case ToDoSeverity.Information:
                        return System.IO.Path.Combine(CommonGUIResources.IconPath, "light_green.png");
                    case ToDoSeverity.Warning:
                        return System.IO.Path.Combine(CommonGUIResources.IconPath, "light_yellow.png");
                    case ToDoSeverity.Error:
                        return System.IO.Path.Combine(CommonGUIResources.IconPath, "light_red.png");
                    default:
                        return System.IO.Path.Combine(CommonGUIResources.IconPath, "light_yellow.png");
                }
            }
        }
        #endregion Properties

        /// <summary>
        /// Maps a context-menu label to the action it runs; only the reference-taking constructors
        /// add an entry, the zoom action.
        /// </summary>
        public Dictionary<string, Action> RegisterToContext = new Dictionary<string, Action>();

        #region Constructor
        #region Constructor - ToDoItem(ToDoSeverity severity, string text, string category)
        /// <summary>
        /// Always starts with an empty reference list, so the other constructors and
        /// HasComponentReference can use ComponentReferences without a null check.
        /// </summary>
        public ToDoItem(ToDoSeverity severity, string text, string category) : base()
        {
            Severity = severity;
            ToDoText = text;
            Category = category;
            ComponentReferences = new List<PersistReference>();
        }
        #endregion Constructor - ToDoItem(ToDoSeverity severity, string text, string category)

        #region Constructor - ToDoItem(ToDoSeverity severity, string text, string category, List<PersistReference> referenceComponents)
        /// <summary>
        /// This construcotr takes list of PersisReferences instead of list of components
        /// </summary>
        public ToDoItem(ToDoSeverity severity, string text, string category, List<PersistReference> referenceComponents) : this(severity, text, category)
        {
            // A null argument keeps the empty list from the chained constructor. Otherwise the
            // caller's list object itself is stored, so later changes to it show up here.
            ComponentReferences = referenceComponents ?? ComponentReferences;
            if (referenceComponents != null)
            {
                foreach (var reference in referenceComponents)
                {
                    // hole die Referenz
                    var refComp = reference.GetObject<Component>();

                    // References that do not resolve to a Component add no handlers but remain in
                    // ComponentReferences.
                    if (refComp != null)
                    {
                        // eine Referenz gefunden
                        this.OnFocus += () => SelectionManager.SelectComponent(refComp.Name, true, (int)swSelectOption_e.swSelectOptionDefault);

                        // von der Komponenten mit unselect alles aus der Selektion entfernen
                        this.FocusLost += () => SelectionManager.ClearSelection();
                    }
                }

                // Count includes unresolved references, so any non-empty list registers the zoom
                // action, which zooms the active document to the current selection.
                if (referenceComponents.Count > 0)
                {
                    RegisterToContext[ToDoRes.ToDoItemZoom] = () => Solidworks.ActiveDoc.modelDoc.ViewZoomToSelection();
                }
            }
        }
        #endregion Constructor - ToDoItem(ToDoSeverity severity, string text, string category, List<PersistReference> referenceComponents)

        #region Constructor - ToDoItem(ToDoSeverity severity, string text, string category, List<Component> referenceComponents
        /// <summary>
        /// Null entries are skipped, but Count covers the whole list, so a list of only nulls still
        /// registers zoom.
        /// </summary>
        public ToDoItem(ToDoSeverity severity, string text, string category, List<Component> referenceComponents) : this(severity, text, category)
        {
            if (referenceComponents != null)
            {
                foreach (var comp in referenceComponents)
                {
                    if (comp != null)
                    {
                        // Each component adds its own select call and its own ClearSelection call.
                        // With two components, gaining focus runs two select calls and losing
                        // focus clears twice.
                        OnFocus += () => SelectionManager.SelectComponent(comp.Name, true, (int)swSelectOption_e.swSelectOptionDefault);
                        FocusLost += () => SelectionManager.ClearSelection();

                        ComponentReferences.Add(PersistReference.Create(comp));
                    }
                }

                if (referenceComponents.Count > 0)
                {
                    RegisterToContext[ToDoRes.ToDoItemZoom] = () => Solidworks.ActiveDoc.modelDoc.ViewZoomToSelection();
                }
            }
        }
        #endregion Constructor

        #endregion Constructor
        /// <summary>
        /// Checks only the first reference. It returns true when the list is non-empty and that
        /// first entry has a non-null swReference; later entries are never examined.
        /// </summary>
        public bool HasComponentReference()
        {
            if (ComponentReferences.Count > 0 && ComponentReferences[0].swReference != null)
            {
                return true;
            }

            return false;
        }

        #region GetComponentList()
        /// <summary>
        /// Resolves every stored reference and drops the ones that yield null. For example, three
        /// references with one unresolved give two components.
        /// </summary>
        public List<Component> GetComponentList()
        {
            return
                (from referencedComp in (from comp in ComponentReferences where true select comp.GetObject<Component>())
                 where referencedComp != null
                 select referencedComp).ToList();
        }
        #endregion GetComponentList()
    }
}
