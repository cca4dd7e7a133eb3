// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swPartnerEntitlementStatus_e
    {
        swPartnerEntitlementStatus_Ok = 0,
        swPartnerEntitlementStatus_Failed = 1
    }
}
