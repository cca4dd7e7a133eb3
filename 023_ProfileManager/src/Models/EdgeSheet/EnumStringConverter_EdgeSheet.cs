using System;

namespace ProfileManager.Models.EdgeSheet
{
    public static class EnumStringConverter_EdgeSheetType
    {
        public static string GetLocalString(EdgeSheetType type) => type.ToString();

        public static EdgeSheetType GetTypeByString(string type)
        {
            return Enum.TryParse(type, out EdgeSheetType result) ? result : EdgeSheetType.None;
        }
    }

    /// <summary>
    /// The texts of the facade dimension types: Basic, Equation and String have the same names and values in both enums.
    /// </summary>
    public static class EnumStringConverter_DimensionTypeEdgeSheet
    {
        public static string GetLocalString(DimensionType_EdgeSheet type) =>
            Facade.EnumStringConverter_DimenionType.GetLocalString((Facade.DimensionType_Facade)type);

        public static DimensionType_EdgeSheet GetTypeByString(string type) =>
            (DimensionType_EdgeSheet)Facade.EnumStringConverter_DimenionType.GetTypeByString(type);
    }
}
