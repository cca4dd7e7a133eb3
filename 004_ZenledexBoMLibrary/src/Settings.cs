using Zenledex.BoMLibrary.Templates;

namespace Zenledex.BoMLibrary
{
    /// <summary>
    /// Process-wide settings; changing them affects every later export in the application domain.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Declares default behaviour how lower level (nested) entities replace higher level (containing) entities
        /// </summary>
        public static StructureMode DefaultStructureMode { get; set; } = StructureMode.Dissolve;

        /// <summary>
        /// The separator that is used in the Excel Export when denoting inner <see cref="IStructuralBoMEntity"/>.
        /// For example, in a system of <see cref="IBoMEntity"/>s numbered 10, 11 and 12 contained within a <see cref="IStructuralBoMEntity"/> numbered 8, the exported PosNumbers would look as follows: 
        /// (Default) .: 8.10, 8.11, 8.12;
        /// (1, 2, 3): 8 1, 8 2, 8 3
        /// </summary>
        public static string PosNumberSeparator { get; set; } = ".";
    }
}
