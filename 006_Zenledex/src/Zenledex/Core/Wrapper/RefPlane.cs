/*
 * Wraps a SolidWorks reference plane and exposes its transform as a matrix. The geometric plane is
 * derived by applying that matrix to a default base plane, and the wrapper can be cast to a
 * Feature.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using System;

namespace Zenledex.Core.Wrapper
{
    public class RefPlane : IWrapper, IHasConverter<RefPlane>
    {
        internal SolidWorks.Interop.sldworks.RefPlane SwRefPlane { get; private set; }

        public object Data
        {
            get => SwRefPlane;
            set => SwRefPlane = (SolidWorks.Interop.sldworks.RefPlane)value;
        }

        public Plane Plane
        {
            get
            {
                // Default value is in solidworks (0,0,1) and (0,0,0)
                var basePlane = new Plane(Point.Zero, Vector.UnitZ);
                // This is copied to a local because Plane.Transform takes the matrix by ref, and a
                // property cannot be passed by ref.
                var transform = Transform;
                var resultPlane = basePlane.Transform(ref transform);

                return resultPlane;
            }
        }

        public Matrix Transform
        {
            get => SwRefPlane.Transform.ToMatrix();
        }

        public IConverter<RefPlane> GetConverter()
        {
            return Converter;
        }

        public static explicit operator Feature(RefPlane refPlane)
        {
            // The raw plane object itself is converted, so the resulting Feature wraps the same
            // SolidWorks object.
            return SwConverter.Convert<Feature>(refPlane.SwRefPlane);
        }

        internal static IConverter<RefPlane> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.RefPlane, RefPlane>();
    }
}
