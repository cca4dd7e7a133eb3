/*
 * Wraps a SolidWorks drawing view so that callers work with project types instead of raw COM
 * objects. Properties read and write the underlying view directly. Query methods convert the
 * object arrays the API returns into wrappers through each type's Converter. A null array from the
 * API becomes an empty sequence or list, except in GetVisibleEntities with an unsupported entity
 * type, which returns null. Selection by name goes through the active document's extension, not
 * through the view object.
 */
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Drawings.Resources;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Interfaces;
using Zenledex.Core.Wrapper.Sketches;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Core.Wrapper.Drawings
{
    public sealed class View : IWrapper, IHasConverter<View>, ISelectable
    {
        /// <summary>
        /// The wrapped COM view; the IWrapper.Data setter casts to the COM View type, so assigning
        /// any other object throws InvalidCastException.
        /// </summary>
        internal SolidWorks.Interop.sldworks.View SwView;
        object IWrapper.Data
        {
            get { return SwView; }
            set { SwView = (SolidWorks.Interop.sldworks.View)value; }
        }
        IConverter<View> IHasConverter<View>.GetConverter() => Converter;
        /// <summary>
        /// Only the first two entries of the COM position array are used; the setter always writes
        /// a new two-element array.
        /// </summary>
        public (double X, double Y) Position
        {
            get { return (SwView.Position[0], SwView.Position[1]); }
            set { SwView.Position = new double[] { value.Item1, value.Item2 }; }
        }
        public bool PositionLocked
        {
            get { return SwView.PositionLocked; }
            set { SwView.PositionLocked = value; }
        }
        public bool ProjectedDimensions
        {
            get { return SwView.ProjectedDimensions; }
            set { SwView.ProjectedDimensions = value; }
        }
        public string Name
        {
            get { return SwView.GetName2(); }
            set { SwView.SetName2(value); }
        }
        public string DisplayState
        {
            get { return SwView.DisplayState; }
            set { SwView.DisplayState = value; }
        }
        public Sketch GetSketch() => Sketch.Converter.Convert(SwView.GetSketch());
        public double ScaleDecimal => SwView.ScaleDecimal;
        public Matrix ModelToViewTransform => SwView.ModelToViewTransform.ToMatrix();
        /// <summary>
        /// Combines a uniform scale of ScaleDecimal with the model-to-view transform; for a 1:2
        /// view ScaleDecimal is 0.5.
        /// </summary>
        public Matrix ScaledModelToViewTransform => Matrix.CreateScale(ScaleDecimal).Multiply(ModelToViewTransform);
        public Matrix GetViewTransform()
        {
            // The view's transform array is turned into a MathTransform through the application's
            // math utility before it is converted to a Matrix.
            SolidWorks.Interop.sldworks.MathUtility util = Solidworks.SwApp.GetMathUtility();
            SolidWorks.Interop.sldworks.MathTransform transform = util.CreateTransform(SwView.GetViewXform());
            return transform.ToMatrix();
        }
        public Sheet Sheet => Sheet.Converter.Convert((object)SwView.Sheet);
        public swDrawingViewTypes_e Type => (swDrawingViewTypes_e)SwView.Type;
        public ModelDoc ReferencedDocument => ModelDoc.Converter.Convert(SwView.ReferencedDocument);
        public bool SelectEntity(EntityBase entity, bool append)
        {
            // The entity is prepared with MakeSafeEntity before its COM entity is taken and passed
            // to the view.
            entity.MakeSafeEntity();
            return SwView.SelectEntity(entity.GetEntity(), append);
        }
        /// <summary>
        /// As with GetVisibleEntities, a null result from the API gives an empty sequence.
        /// </summary>
        public IEnumerable<Component> GetVisibleComponents() => ((object[])SwView.GetVisibleComponents())?.Select(comp => Component.Converter.Convert(comp)) ?? Enumerable.Empty<Component>();
        /// <summary>
        /// viewComponent is dereferenced for SwComponent, so it must not be null. The entity type
        /// chooses which converter wraps each element of the returned array.
        /// </summary>
        public IEnumerable<EntityBase> GetVisibleEntities(Component viewComponent, swViewEntityType_e entityType)
        {
            object[] entityArray = (object[])SwView.GetVisibleEntities2(viewComponent.SwComponent, (int)entityType);
            switch (entityType)
            {
                case swViewEntityType_e.swViewEntityType_Edge:
                    return entityArray?.Select(entity => Edge.Converter.Convert(entity)) ?? Enumerable.Empty<EntityBase>();
                case swViewEntityType_e.swViewEntityType_Face:
                    return entityArray?.Select(entity => Face.Converter.Convert(entity)) ?? Enumerable.Empty<EntityBase>();
                case swViewEntityType_e.swViewEntityType_Vertex:
                    return entityArray?.Select(entity => Vertex.Converter.Convert(entity)) ?? Enumerable.Empty<EntityBase>();
                default:
                    // Entity types other than edge, face and vertex give null, not an empty
                    // sequence.
                    return null;
            }
        }
        /// <summary>
        /// Unlike the other queries, this returns a materialised List; a null API result gives a
        /// new empty list.
        /// </summary>
        public List<Annotation> GetAnnotations() => ((object[])SwView.GetAnnotations())?.Select(swAnn => Annotation.Converter.Convert(swAnn)).ToList() ?? new List<Annotation>();
        /// <summary>
        /// Returns an instance of <c>ViewOutline</c> which contains the positions of the Lower Left Corner and the Upper Right Corner of the view, relative to the position of the view.
        /// </summary>
        public ViewOutline GetOutline()
        {
            // The four values are read in order as lower-left X, lower-left Y, upper-right X,
            // upper-right Y.
            return new ViewOutline(SwView.GetOutline() as double[]);
        }
        /// <summary>
        /// Standard orientation names that LocalizedViewName maps to resource strings.
        /// </summary>
        public enum ViewName
        {
            Front,
            Back,
            Top,
            Bottom,
            Left,
            Right,
            Isometric,
            Dimetric,
            Trimetric
        }
        public string ViewOrientation => SwView.GetOrientationName();
        public BreakLine InsertBreakLine(swBreakLineOrientation_e orientation, double firstPosition, double secondPosition,
            swBreakLineStyle_e style, int shapeIntensity, bool breakSketchBlocks)
            => BreakLine.Converter.Convert(SwView.InsertBreak3((int)orientation, firstPosition, secondPosition, (int)style, shapeIntensity.Clamp(1, 5), breakSketchBlocks));
        /// <summary>
        /// Each value maps to its own resource string; any value outside the enum falls back to the
        /// isometric name.
        /// </summary>
        public static string LocalizedViewName(ViewName name) => name switch
        {
            ViewName.Front => ViewNameRes.Front,
            ViewName.Back => ViewNameRes.Back,
            ViewName.Top => ViewNameRes.Top,
            ViewName.Bottom => ViewNameRes.Bottom,
            ViewName.Left => ViewNameRes.Left,
            ViewName.Right => ViewNameRes.Right,
            ViewName.Isometric => ViewNameRes.Isometric,
            ViewName.Dimetric => ViewNameRes.Dimetric,
            ViewName.Trimetric => ViewNameRes.Trimetric,
            _ => ViewNameRes.Isometric,
        };

        /// <summary>
        /// Selects by the view's current name with type "DRAWINGVIEW" in the active document, at
        /// zero coordinates with no callout, using the mark from selectData. It returns false when
        /// nothing was selected.
        /// </summary>
        public bool Select(bool append, SelectData selectData)
            => Solidworks.ActiveDoc.Extension.SelectByID2(Name, "DRAWINGVIEW", 0, 0, 0, append, selectData.Mark, null, 0);
        
        public void SelectStrict(bool append, SelectData selectData)
        {
            // Turns a failed selection into a SolidworksException, for callers that cannot go on
            // without the view selected.
            if (!Select(append, selectData))
                throw new SolidworksException("Could not select drawing view");
        }
        /// <summary>
        /// One shared converter instance maps COM View objects to this wrapper.
        /// </summary>
        internal static IConverter<View> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.View, View>();
    }
}
