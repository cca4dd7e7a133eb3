namespace Zenledex.BoMLibrary.Templates
{
    /// <summary>
    /// Enumerates the modes in which a StructureElement can be written to an Excel file.
    /// </summary>
    public enum StructureMode
    {
        /// <summary>
        /// Lists each individual entity in a separate row.
        /// </summary>
        Dissolve,
        /// <summary>
        /// Combines all direct structure entities into a single row.
        /// </summary>
        SingleEntity,
        /// <summary>
        /// Creates a headline and lists the members.
        /// </summary>
        Group,
        /// <summary>
        /// Creates a sublist for the structure.
        /// </summary>
        SubList
    }
}
