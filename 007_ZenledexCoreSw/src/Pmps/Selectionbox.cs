/*
 * Wraps a page selection box. The constructor sets its mark, single or multiple mode, and height.
 * SetColor and SetFilter configure highlighting and the entity types that may be selected.
 * GetSelectedObjects reads the active model's selection list filtered by the same mark, which ties
 * this box to the objects it holds. COM failures become CadInteropException, and API calls that
 * report failure become CadCallException.
 */
using System;
using System.Collections.Generic;
using Zenledex.Core.Exceptions;
using Zenledex.Core.Sw.Internal;
using Zenledex.Core.Sw.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw.Pmps
{
    using SwType = swSelectType_e;

    /// <summary>
    /// Represents a property manager page user selection box.
    /// </summary>
    public class Selectionbox : Control
    {
        /// <summary>
        /// Height applied to boxes that accept multiple entities.
        /// </summary>
        private const int MultiHeight = 56;

        internal PropertyManagerPageSelectionbox ApiSelectionbox { get; }
        public SwInstance SwInstance { get; }

        internal Selectionbox(PropertyManagerPageSelectionbox apiSelectionbox, int id, int mark, bool single, SwInstance swInstance) : base(apiSelectionbox, id)
        {
            ApiSelectionbox = apiSelectionbox ?? throw new ArgumentNullException(nameof(apiSelectionbox));
            SwInstance = swInstance ?? throw new ArgumentNullException(nameof(swInstance));

            // Must have exactly 1 bit set (i.e. be power of 2).
            if (mark <= 0 || (mark & (mark - 1)) != 0)
            {
                throw new ArgumentOutOfRangeException(nameof(mark));
            }

            try
            {
                apiSelectionbox.Mark = mark;
                apiSelectionbox.SingleEntityOnly = single;
                // Single-entity boxes keep their default height.
                if (!single)
                {
                    apiSelectionbox.Height = MultiHeight;
                }
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /// <summary>
        /// Sets the color used to highlight objects.
        /// </summary>
        /// <param name="color">Highlight color.</param>
        public void SetColor(SelectionColor color)
        {
            // Rejects values cast from integers that are not members of SelectionColor before they
            // reach the switch.
            if (!Enum.IsDefined(typeof(SelectionColor), color))
            {
                throw new ArgumentOutOfRangeException(nameof(color));
            }

            swUserPreferenceIntegerValue_e sw_color = color switch
            {
                SelectionColor.Color1 => swUserPreferenceIntegerValue_e.swSystemColorsSelectedItem1,
                SelectionColor.Color2 => swUserPreferenceIntegerValue_e.swSystemColorsSelectedItem2,
                SelectionColor.Color3 => swUserPreferenceIntegerValue_e.swSystemColorsSelectedItem3,
                SelectionColor.Color4 => swUserPreferenceIntegerValue_e.swSystemColorsSelectedItem4,
                _ => throw new Exception(InternalStrings.UnexpectedEnum),
            };

            try
            {
                // The first argument true turns on the custom color. A false return becomes
                // CadCallException.
                if (!ApiSelectionbox.SetSelectionColor(true, (int)sw_color))
                {
                    throw new CadCallException(Functions.GetFullMemberName(ApiSelectionbox, nameof(ApiSelectionbox.SetSelectionColor)));
                }
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /// <summary>
        /// Sets the filter enforced during selection. Only matching objects
        /// can be selected.
        /// </summary>
        public void SetFilter(ISet<SelectionBoxType> types)
        {
            if (types == null)
            {
                throw new ArgumentNullException(nameof(types));
            }

            // Each requested type adds one or two API selection types. SketchPoint and
            // SketchSegment each add both the external and the regular variant. An empty set sends
            // an empty filter array.
            var swTypes = new List<int>();
            foreach (SelectionBoxType type in types)
            {
                switch (type)
                {
                    case SelectionBoxType.Axis:
                        swTypes.Add((int)SwType.swSelDATUMAXES);
                        break;
                    case SelectionBoxType.BodyFeature:
                        swTypes.Add((int)SwType.swSelBODYFEATURES);
                        break;
                    case SelectionBoxType.Component:
                        swTypes.Add((int)SwType.swSelCOMPONENTS);
                        break;
                    case SelectionBoxType.ComponentDontOverride:
                        swTypes.Add((int)SwType.swSelCOMPSDONTOVERRIDE);
                        break;
                    case SelectionBoxType.Edge:
                        swTypes.Add((int)SwType.swSelEDGES);
                        break;
                    case SelectionBoxType.Face:
                        swTypes.Add((int)SwType.swSelFACES);
                        break;
                    case SelectionBoxType.Folder:
                        swTypes.Add((int)SwType.swSelFTRFOLDER);
                        break;
                    case SelectionBoxType.Plane:
                        swTypes.Add((int)SwType.swSelDATUMPLANES);
                        break;
                    case SelectionBoxType.Point:
                        swTypes.Add((int)SwType.swSelDATUMPOINTS);
                        break;
                    case SelectionBoxType.Sketch:
                        swTypes.Add((int)SwType.swSelSKETCHES);
                        break;
                    case SelectionBoxType.SketchContour:
                        swTypes.Add((int)SwType.swSelSKETCHREGION);
                        break;
                    case SelectionBoxType.SketchPoint:
                        swTypes.Add((int)SwType.swSelEXTSKETCHPOINTS);
                        swTypes.Add((int)SwType.swSelSKETCHPOINTS);
                        break;
                    case SelectionBoxType.SketchSegment:
                        swTypes.Add((int)SwType.swSelEXTSKETCHSEGS);
                        swTypes.Add((int)SwType.swSelSKETCHSEGS);
                        break;
                    case SelectionBoxType.SolidBody:
                        swTypes.Add((int)SwType.swSelSOLIDBODIES);
                        break;
                    case SelectionBoxType.SolidBodyFirst:
                        swTypes.Add((int)SwType.swSelSOLIDBODIESFIRST);
                        break;
                    case SelectionBoxType.Vertex:
                        swTypes.Add((int)SwType.swSelVERTICES);
                        break;
                    default:
                        // An unmapped type throws before the API is called, so the previously
                        // applied filter stays in place.
                        throw new ArgumentException(InternalStrings.ObjectTypeListElementInvalid);
                }
            }

            try
            {
                ApiSelectionbox.SetSelectionFilters(swTypes.ToArray());
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /// <summary>
        /// Gets the objects which are currently selected.
        /// </summary>
        public ModelObject[] GetSelectedObjects()
        {
            // The active model must be a ModelDoc. Null or any other type gives
            // InvalidOperationException.
            ModelDoc document = SwInstance.GetActiveModel() as ModelDoc;
            if (document == null)
            {
                throw new InvalidOperationException(InternalStrings.PmpNoActiveModel);
            }
            SelectionMgr mgr = document.GetSelectionManager();
            try
            {
                int mark = ApiSelectionbox.Mark;
                // The count covers only selections tagged with this box's mark.
                int count = mgr.GetSelectedObjectCount2(mark);
                ModelObject[] objects = new ModelObject[count];
                for (int i = 0; i != count; i++)
                {
                    // The selection manager index starts at 1, hence i + 1. A count of 3 fetches
                    // indices 1, 2 and 3. A null result stops the loop with CadCallException.
                    object api_object = mgr.GetSelectedObject6(i + 1, mark);
                    if (api_object == null)
                    {
                        throw new CadCallException(Functions.GetFullMemberName(mgr, nameof(mgr.GetSelectedObject6)));
                    }
                    var sw_object = new SwObject(api_object, document);
                    // The direct cast throws InvalidCastException if the wrapper returns something
                    // other than a ModelObject. Only ExternalException is caught here, so that
                    // exception is not rewrapped.
                    objects[i] = (ModelObject)sw_object.GetObject();
                }
                return objects;
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }
    }
}
