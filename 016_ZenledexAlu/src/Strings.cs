namespace Zenledex.Alu
{
    /// <summary>
    /// Texts the joint dialogs show to the user.
    /// </summary>
    internal static class Strings
    {
        internal static string PartNameDuplicatePrompt =>
            "A part with this name already exists. Use the existing part?";
    }
}
