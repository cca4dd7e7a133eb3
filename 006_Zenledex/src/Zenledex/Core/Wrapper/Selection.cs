/*
 * Wraps the SolidWorks selection manager for selecting, reading and deselecting model items.
 * Static members always go to the selection manager of the currently active document, read anew on
 * each call. Instance members use the `SelectionMgr` given at construction. Selected items are
 * addressed by 1-based index within a mark, with -1 passed as the default mark. Raw results come
 * back as COM objects and are turned into wrapper types through converters. Name-based selection
 * goes through `SelectByID2` with a type string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Sketches;
using SolidWorks.Interop.sldworks;
using Face = Zenledex.Core.Wrapper.Entities.Face;
using Feature = Zenledex.Core.Wrapper.Entities.Feature;
using SketchPoint = Zenledex.Core.Wrapper.Sketches.SketchPoint;
namespace Zenledex.Core.Wrapper {
    /// <summary>
    /// Wraps a SolidWorks `SelectData`. The constructor is protected, so instances come from
    /// `Convert`.
    /// </summary>
    public class SelectData {
        internal readonly SolidWorks.Interop.sldworks.SelectData selectData;

        protected SelectData(SolidWorks.Interop.sldworks.SelectData selectData) {
            this.selectData = selectData;
        }

        public SolidWorks.Interop.sldworks.SelectData Raw => selectData;

        public int Mark {
            get {
                return selectData.Mark;
            }

            set {
                selectData.Mark = value;
            }
        }

        /// <summary>
        /// Whether the selection shows a callout; false removes the callout.
        /// </summary>
        public bool Callout {
            get {
                // True whenever a callout object is attached to the selection data.
                return selectData.Callout != null;
            }

            set {
                // The setter can only remove a callout; assigning true leaves the current state
                // unchanged.
                if (!value)
                    selectData.Callout = null;
            }
        }

        public static SelectData Convert(SolidWorks.Interop.sldworks.SelectData selectData) {
            // A null input yields null, so raw API results can be passed straight in.
            if (selectData != null) {
                return new SelectData(selectData);
            }

            return null;
        }
    }

    public class SelectionManager {
        /// <summary>
        /// Default mark for the static `CreateSelectData`. As a single bit (512 = 2^9), it also
        /// passes the mark check in `DeselectAllInstance`.
        /// </summary>
        public const int TempSelectionMark = 512;

        /// <summary>
        /// Type names for SelectById.
        /// </summary>
        public static class DocumenTypeSelection {
            public const string COMPONENT = "COMPONENT";
        }

        private readonly SelectionMgr Instance;

        internal SelectionManager(SelectionMgr instance) {
            Instance = instance;
        }

        /// <summary>
        /// Not cached, so a document switch between calls changes which selection manager is used.
        /// </summary>
        private static SelectionMgr SwSelectionManager {
            get {
                return Solidworks.SwActiveDoc.SelectionManager;
            }
        }

        public static SelectionMgr Raw {
            get {
                return Solidworks.SwActiveDoc.SelectionManager;
            }
        }

        public static SelectData CreateSelectData(int mark = TempSelectionMark) {
            SolidWorks.Interop.sldworks.SelectData selectData = SwSelectionManager.CreateSelectData();
            selectData.Mark = mark;
            return SelectData.Convert(selectData);
        }

        public static int GetSelectedObjectCount(int mark = -1) {
            return SwSelectionManager.GetSelectedObjectCount2(mark);
        }

        /// <summary>
        /// `DeSelect2` signals success with a nonzero value; this maps any nonzero value to true.
        /// </summary>
        public static bool DeSelect(int index, int mark = -1) {
            return SwSelectionManager.DeSelect2(index, mark) != 0;
        }

        public static void DeSelectStrict(int index, int mark = -1) {
            if (!DeSelect(index, mark)) {
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Could not deselect index {0} of mark {1}.", index, mark));
            }
        }

        public static bool DeSelectMark(int mark = -1) {
            // The count is read once, and each pass deselects index 1. With 3 selected items,
            // index 1 is deselected three times. A failed call doesn't stop the loop, and the
            // result is true only if every call succeeded.
            int count = GetSelectedObjectCount(mark);
            bool allDeselected = true;
            for (int i = 0; i < count; i++) {
                bool deselected = DeSelect(1, mark);
                allDeselected &= deselected;
            }

            return allDeselected;
        }

        public static void ClearSelection() {
            // Clears through the document rather than the selection manager, so every mark is
            // affected.
            Solidworks.SwActiveDoc.ClearSelection2(true);
        }

        public static object GetSelectedObject(int index, int mark = -1) {
            return SwSelectionManager.GetSelectedObject6(index, mark);
        }

        /// <summary>
        /// Walks indices 1..count and skips null entries, so the result can be shorter than the
        /// count.
        /// </summary>
        public static IEnumerable<object> GetSelectedObjects(int mark = -1) {
            List<object> objects = new List<object>();
            int count = GetSelectedObjectCount(mark);
            for (int i = 0; i < count; i++) {
                int index = 1 + i;
                var obj = SwSelectionManager.GetSelectedObject6(index, mark);
                if (obj != null) {
                    objects.Add(obj);
                }
            }

            return objects;
        }

        public static IEnumerable<T> GetSelectedObjects<T>(int mark = -1) where T : class, IHasConverter<T>, new() {
            List<T> objects = new List<T>();
            int count = GetSelectedObjectCount(mark);
            for (int i = 0; i < count; i++) {
                int index = 1 + i;
                // Null conversion results are dropped, so items that aren't of type T are left out
                // of the result.
                T obj = SwConverter.Convert<T>(SwSelectionManager.GetSelectedObject6(index, mark));
                if (obj != null) {
                    objects.Add(obj);
                }
            }

            return objects;
        }

        public static Component GetSelectedComponent(int index, int mark = -1) {
            return Component.Converter.Convert(GetSelectedObject(index, mark));
        }

        public static List<Component> GetSelectedComponents(int mark = -1) {
            // The whole selection is converted in one batch, then nulls are filtered out.
            return Component.Converter.Convert(GetSelectedObjects(mark).ToArray()).Where(c => c != null).ToList();
        }

        public static Feature GetSelectedFeature(int index, int mark = -1) {
            return Feature.Converter.Convert(GetSelectedObject(index, mark));
        }

        public static List<Feature> GetSelectedFeatures(int mark = -1) {
            return Feature.Converter.Convert(GetSelectedObjects(mark).ToArray()).Where(f => f != null).ToList();
        }

        public static Face GetSelectedFace(int index, int mark = -1) {
            return Face.Converter.Convert(GetSelectedObject(index, mark));
        }

        public static List<Face> GetSelectedFaces(int mark = -1) {
            return Face.Converter.Convert(GetSelectedObjects(mark).ToArray()).Where(f => f != null).ToList();
        }

        public static T GetSelectedObject<T>(int index, int mark = -1) where T : class, IHasConverter<T>, new() {
            return SwConverter.Convert<T>(GetSelectedObject(index, mark));
        }

        public static SketchPoint GetSelectedSketchPoint(int index, int mark = -1) {
            return SketchPoint.Converter.Convert(GetSelectedObject(index, mark));
        }

        public static bool SelectById(string name, string type, bool append = false, int mark = Mark.None) {
            // Coordinates are zero, so only the name and type string pick the entity. `append`
            // false replaces the current selection.
            return Solidworks.SwActiveDocExtension.SelectByID2(name, type, 0, 0, 0, append, mark, null, 0);
        }

        public static bool SelectByPosition(Point position, string type, bool append, int mark) {
            // The name is empty, so the entity is picked by the given point and type string.
            return Solidworks.SwActiveDocExtension.SelectByID2(string.Empty, type, position.X, position.Y, position.Z, append, mark, null, 0);
        }

        public static bool SelectComponent(string name, bool append, int mark) {
            return SelectById(name, "COMPONENT", append, mark);
        }

        public static bool SelectFace(string name, bool append, int mark) {
            return SelectById(name, "FACE", append, mark);
        }

        public static bool SelectAttribute(string name, bool append, int mark) {
            return SelectById(name, "ATTRIBUTE", append, mark);
        }

        public static bool SelectPlane(string name, bool append, int mark) {
            return SelectById(name, "PLANE", append, mark);
        }

        public static bool SelectExtSketchSegment(string name, bool append, int mark) {
            return SelectById(name, "EXTSKETCHSEGMENT", append, mark);
        }

        public static bool SelectExtSketchPointt(string name, bool append, int mark) {
            return SelectById(name, "EXTSKETCHPOINT", append, mark);
        }

        public static bool SelectDatumPoint(string name, bool append, int mark) {
            return SelectById(name, "DATUMPOINT", append, mark);
        }

        public static bool SelectAxis(string name, bool append, int mark) {
            return SelectById(name, "AXIS", append, mark);
        }

        public static bool SelectSketch(string name, bool append = false, int mark = Mark.None) {
            return SelectById(name, "SKETCH", append, mark);
        }

        public static bool SelectMate(string name, bool append, int mark) {
            return SelectById(name, "MATE", append, mark);
        }

        public void DeselectInstance(int index, int mark = -1) {
            // Strict variant: only a return of exactly 1 counts as success, unlike the static
            // `DeSelect`, which accepts any nonzero value.
            if (Instance.DeSelect2(index, mark) != 1) {
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Deselection failed: index = {0}, mark = {1}", index, mark));
            }
        }

        public void DeselectAllInstance(int mark = -1) {
            // Accepts -1, 0 or a single-bit mark. For example, 4 & 3 = 0 passes, while 6 & 5 = 4
            // is rejected.
            if (mark != -1 && (mark & (mark - 1)) != 0) {
                throw new ArgumentException("Mark is invalid.", nameof(mark));
            }

            int count = Instance.GetSelectedObjectCount2(mark);
            // Deselects from the last index down to the first (count 3 gives 3, 2, 1), so lower
            // indices stay valid. The first failure throws, and items already deselected stay
            // deselected.
            for (int i = 0; i != count; i++) {
                DeselectInstance(count - i, mark);
            }
        }

        public T[] GetSelectedObjectsInstance<T>(int mark = -1) where T : class, IHasConverter<T>, new() {
            int count = Instance.GetSelectedObjectCount2(mark);
            // The array length equals the count, and null conversions stay as null entries. Slot i
            // therefore holds the item at index i + 1, unlike the static list helpers, which drop
            // nulls.
            T[] objects = new T[count];
            for (int i = 0; i != count; i++) {
                objects[i] = SwConverter.Convert<T>(Instance.GetSelectedObject6(i + 1, mark));
            }

            return objects;
        }

        /// <summary>
        /// The default mark is `Mark.None`, while the static `CreateSelectData` defaults to
        /// `TempSelectionMark`.
        /// </summary>
        public SelectData CreateSelectDataInstance(int mark = Mark.None) {
            SolidWorks.Interop.sldworks.SelectData selectData = Instance.CreateSelectData();
            selectData.Mark = mark;
            return SelectData.Convert(selectData);
        }

        public int GetSelectedObjectCountInstance(int mark = -1) {
            return Instance.GetSelectedObjectCount2(mark);
        }
    }
}
