/*
 * Surface kinds, numbered from zero in the order listed.
 */
namespace Zenledex.Core.Wrapper
{
    public enum SurfaceType { Plane, Cylinder, Cone, Sphere, Torus, Parametric, Foreign }
}
