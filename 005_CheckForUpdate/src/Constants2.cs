/*
 * Holds one string constant, S, used within the CheckForUpdate assembly.
 */
namespace CheckForUpdate
{
    internal static class Constants2
    {
        public const string S = "";
    }
}
