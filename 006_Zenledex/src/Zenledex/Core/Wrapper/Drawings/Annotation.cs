/*
 * Wraps a SolidWorks drawing annotation so callers work with Zenledex types instead of interop
 * ones. Text formats, points and attached faces, edges and vertices are converted through each
 * wrapper's static Converter. The raw interop object lives in SwAnnotation, which the
 * IWrapper.Data setter fills and every member reads. Selection comes in two forms: a
 * bool-returning Select and a SelectStrict that throws on failure.
 */
using System;
using System.Linq;
using SolidWorks.Interop.swconst;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Interfaces;
using Zenledex.Core.Wrapper.Entities;

namespace Zenledex.Core.Wrapper.Drawings
{
    public sealed class Annotation : IWrapper, IHasConverter<Annotation>, ISelectable
    {
        internal SolidWorks.Interop.sldworks.Annotation SwAnnotation;
        object IWrapper.Data
        {
            get => SwAnnotation;
            set => SwAnnotation = (SolidWorks.Interop.sldworks.Annotation)value;
        }
        IConverter<Annotation> IHasConverter<Annotation>.GetConverter() => Converter;

        internal static IConverter<Annotation> Converter { get; } =
            new WrapperConverter<SolidWorks.Interop.sldworks.Annotation, Annotation>();

        public TextFormat GetTextFormat(int index)
        {
            return TextFormat.Converter.Convert(SwAnnotation.GetTextFormat(index));
        }

        /// <summary>
        /// Hands the interop object held by the TextFormat wrapper to the annotation at the given
        /// index; the false argument is the interop flag for using the document's default format,
        /// so the supplied format is applied instead.
        /// </summary>
        public void SetTextFormat(int index, TextFormat format)
        {
            SwAnnotation.SetTextFormat(index, false, format.SwTextFormat);
        }

        public int TextFormatCount => SwAnnotation.GetTextFormatCount();

        public swAnnotationType_e GetAnnotationType()
        {
            // GetType here must be the interop method returning an integer, since object.GetType
            // returns a Type that could not be cast to this enum.
            return (swAnnotationType_e)SwAnnotation.GetType();
        }

        public bool IsCenterMark()
        {
            return GetAnnotationType() == swAnnotationType_e.swCenterMarkSym;
        }

        public bool Select(bool append, SelectData selectData)
        {
            return SwAnnotation.Select3(append, selectData.selectData);
        }

        public void SelectStrict(bool append, SelectData selectData)
        {
            // A false result from Select becomes a SolidworksException; a true result returns
            // normally with nothing to check.
            if (!Select(append, selectData))
            {
                throw new SolidworksException("Could not select Annotation");
            }
        }

        public Point GetPosition()
        {
            // The interop call returns x, y and z in the first three slots of the array, which
            // become the Point in that order.
            double[]? position = (double[])SwAnnotation.GetPosition();

            return new Point(position[0], position[1], position[2]);
        }

        public bool SetPosition(Point position)
        {
            return SwAnnotation.SetPosition2(position.X, position.Y, position.Z);
        }

        public string GetName()
        {
            return SwAnnotation.GetName();
        }

        public System.Collections.Generic.List<EntityBase> GetAttachedEntities()
        {
            var attachedEntities = new System.Collections.Generic.List<EntityBase>();

            // Entities and their select types come back as two parallel arrays, so rawTypes[i]
            // gives the swSelectType_e of objects[i].
            object[]? objects = SwAnnotation.GetAttachedEntities3();
            int[]? rawTypes = (int[]?)SwAnnotation.GetAttachedEntityTypes();
            // When either array is null the result is an empty list, never null.
            if (objects == null || rawTypes == null)
            {
                return attachedEntities;
            }
            swSelectType_e[] types = rawTypes.Select(index => (swSelectType_e)index).ToArray();

            for (int i = 0; i < objects.Length; i++)
            {
                // Entries whose type is not a face, edge or vertex are added as null, so the list
                // keeps one slot per attached object.
                attachedEntities.Add(GetEntityByType(types[i], objects[i]));
            }

            return attachedEntities;
        }

        private static EntityBase? GetEntityByType(swSelectType_e type, object entityObject)
        {
            return type switch
            {
                swSelectType_e.swSelFACES => Face.Converter.Convert(entityObject),
                swSelectType_e.swSelEDGES => Edge.Converter.Convert(entityObject),
                swSelectType_e.swSelVERTICES => Vertex.Converter.Convert(entityObject),
                _ => null
            };
        }
    }
}
