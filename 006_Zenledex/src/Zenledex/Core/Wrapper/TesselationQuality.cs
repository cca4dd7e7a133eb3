/*
 * Three tessellation quality levels, from Low (0) to High (2).
 */
namespace Zenledex.Core.Wrapper
{
    public enum TesselationQuality { Low, Medium, High }
}
