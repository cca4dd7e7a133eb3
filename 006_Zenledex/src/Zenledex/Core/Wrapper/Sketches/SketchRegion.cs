/*
 * Wraps a SolidWorks sketch region so the shared wrapper code can hold it. The IWrapper Data
 * property reads the interop object and casts values assigned to it, and GetConverter builds a new
 * converter on each call.
 */
using Zenledex.Core.Wrapper.Base;

using SolidWorks.Interop.sldworks;

#nullable enable
#pragma warning disable CS8618
namespace Zenledex.Core.Wrapper.Sketches
{
    using SketchRegion__SketchRegion = SolidWorks.Interop.sldworks.SketchRegion;

    public class SketchRegion : IWrapper, IHasConverter<SketchRegion>
    {
        internal SketchRegion__SketchRegion 
            SwSketchRegion;
        object? IWrapper.Data
        {
            get { return this.SwSketchRegion; }
            set { this.SwSketchRegion = (SketchRegion__SketchRegion)value; }
        }
        public IConverter<SketchRegion> GetConverter() => new WrapperConverter<SketchRegion__SketchRegion, SketchRegion>();
    }

}
