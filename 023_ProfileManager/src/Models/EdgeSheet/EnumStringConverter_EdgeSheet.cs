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

    public static class EnumStringConverter_DimensionTypeEdgeSheet
    {
        public static string GetLocalString(DimensionType_EdgeSheet type)
        {
            switch (type)
            {
                case DimensionType_EdgeSheet.Equation:
                    return Properties.Resources.DimensionType_Equation;
                case DimensionType_EdgeSheet.String:
                    return Properties.Resources.DimensionType_String;
                default:
                    return Properties.Resources.DimensionType_Basic;
            }
        }

        public static DimensionType_EdgeSheet GetTypeByString(string type)
        {
            if (Properties.Resources.DimensionType_Equation == type || "Equation" == type)
                return DimensionType_EdgeSheet.Equation;
            else if (Properties.Resources.DimensionType_String == type || "String" == type)
                return DimensionType_EdgeSheet.String;
            else
                return DimensionType_EdgeSheet.Basic;
        }
    }
}
