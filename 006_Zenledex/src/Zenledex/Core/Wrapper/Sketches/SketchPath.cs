using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SolidWorks.Interop.sldworks;
using Zenledex.Core.Wrapper.Base;

namespace Zenledex.Core.Wrapper.Sketches
{
    /// <summary>
    /// Wraps a SolidWorks sketch path, a chain of connected sketch segments.
    /// </summary>
    public sealed class SketchPath
        : IWrapper, IHasConverter<SketchPath>
    {
        public SketchPath() { }

        internal SolidWorks.Interop.sldworks.SketchPath sketchPath;

        object IWrapper.Data
        {
            get
            {
                return sketchPath;
            }
            set
            {
                sketchPath = (SolidWorks.Interop.sldworks.SketchPath)value;
            }
        }

        #region Converter
        internal static IConverter<SketchPath> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.SketchPath, SketchPath>();
        IConverter<SketchPath> IHasConverter<SketchPath>.GetConverter() => Converter;
        #endregion

        /// <summary>
        /// Returns scaled total length of sketch path, i.e. the sum of the lengths of all path segments in path
        /// </summary>
        /// <returns>Scaled total length of path in meters</returns>
        public double GetLength()
        {
            return sketchPath.GetLength();
        }
        /// <summary>
        /// Gets path segments of path
        /// </summary>
        /// <returns>List of path segments</returns>
        public List<SketchSegment> GetSketchSegments()
        {
            // Throws if the API returns null, since the cast yields null and Select is then called
            // on it.
            return (sketchPath.GetSketchSegments() as object[]).Select(obj => SketchSegment.Converter.Convert(obj)).ToList();
        }

    }
}
