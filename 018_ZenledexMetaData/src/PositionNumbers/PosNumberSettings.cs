using System.IO;

namespace Zenledex.MetaData.PositionNumbers
{
    /// <summary>
    /// Where the view's icons lie, and the first position number of each category; a category takes the free numbers upward from its offset.
    /// </summary>
    public static class PosNumberSettings
    {
        public static string IconPath { get; set; } = Path.Combine(Path.GetDirectoryName(typeof(PosNumberSettings).Assembly.Location), "Icons");

        public static uint AssemblyPosNumberOffset { get; set; } = 1;
        public static uint ProfilePosNumberOffset { get; set; } = 1000;
        public static uint PlatePosNumberOffset { get; set; } = 2000;
        public static uint MiscPosNumberOffset { get; set; } = 3000;
        public static uint FacadePartOffset { get; set; } = 4000;
        public static uint StandardPartOffset { get; set; } = 5000;
        public static uint StructurePartOffset { get; set; } = 6000;
        public static uint ScrewPosNumberOffset { get; set; } = 7000;
    }
}
