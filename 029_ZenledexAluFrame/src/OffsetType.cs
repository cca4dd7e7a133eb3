/*
 * Three offset kinds with fixed integer values: section, slot, channel.
 */
namespace Zenledex.AluFrame
{
    internal enum OffsetType
    {
        Section = 0,
        Slot = 1,
        Channel = 2,
    }
}
