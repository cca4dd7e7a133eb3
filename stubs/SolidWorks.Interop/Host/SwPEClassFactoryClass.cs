// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): the partner-entitlement class factory. This stand-in
// grants no entitlement: every partner key is refused.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public class SwPEClassFactoryClass : SwPEClassFactory
    {
        public dynamic SetPartnerKey(string key, out object status)
        {
            status = (int)swPartnerEntitlementStatus_e.swPartnerEntitlementStatus_Failed;
            return status;
        }
    }
}
