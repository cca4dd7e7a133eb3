/*
 * Converts facade sheet types and dimension types to and from localized resource texts. Each
 * GetTypeByString accepts either the localized text or the enum name; any other string, including
 * null, gives the fallback member, Custom or Basic, which is also what GetLocalString's default
 * branch stands for.
 */
namespace ProfileManager.Models.Facade
{
    public static class EnumStringConverter_FacadeSheetType
    {
        public static string GetLocalString(FacadeSheetType type)
        {
            switch (type)
            {
                case FacadeSheetType.CorrugatedSheet:
                    return Properties.Resources.FacadeSheetType_CurrogatedSheet;
                case FacadeSheetType.Panel:
                    return Properties.Resources.FacadeSheetType_Panel;
                // Custom and any other value get the custom text.
                default:
                    return Properties.Resources.FacadeSheetType_Custom;
            }
        }

        public static FacadeSheetType GetTypeByString(string type)
        {
            // Comparison is exact and case sensitive, so "panel" gives Custom.
            if (Properties.Resources.FacadeSheetType_CurrogatedSheet == type || "CorrugatedSheet" == type)
                return FacadeSheetType.CorrugatedSheet;
            else if (Properties.Resources.FacadeSheetType_Panel == type || "Panel" == type)
                return FacadeSheetType.Panel;
            else
                return FacadeSheetType.Custom;
        }
    }

    public static class EnumStringConverter_DimenionType
    {
        public static string GetLocalString(DimensionType_Facade type)
        {
            switch (type)
            {
                case DimensionType_Facade.Equation:
                    return Properties.Resources.DimensionType_Equation;
                case DimensionType_Facade.String:
                    return Properties.Resources.DimensionType_String;
                default:
                    return Properties.Resources.DimensionType_Basic;
            }
        }

        public static DimensionType_Facade GetTypeByString(string type)
        {
            // Same rule as for sheet types: "equation" or null gives Basic.
            if (Properties.Resources.DimensionType_Equation == type || "Equation" == type)
                return DimensionType_Facade.Equation;
            else if (Properties.Resources.DimensionType_String == type || "String" == type)
                return DimensionType_Facade.String;
            else
                return DimensionType_Facade.Basic;
        }
    }
}
