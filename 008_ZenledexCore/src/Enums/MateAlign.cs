/*
 * Three-way orientation choice: aligned, anti-aligned, or whichever is closest.
 */
namespace Zenledex.Core.Enums
{
    public enum MateAlign
    {
        Aligned,
        AntiAligned,
        Closest
    }
}
