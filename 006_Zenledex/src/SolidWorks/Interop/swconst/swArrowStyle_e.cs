/*
 * Lists arrowhead styles numbered implicitly 0 to 10. swNO_ARROWHEAD comes last at 10, so the
 * default value 0 is swOPEN_ARROWHEAD rather than no arrowhead.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("620D5C7A-AA30-4333-BE36-27195F346F4C")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swArrowStyle_e")]
    public enum swArrowStyle_e
    {
        swOPEN_ARROWHEAD,
        swCLOSED_ARROWHEAD,
        swSLASH_ARROWHEAD,
        swDOT_ARROWHEAD,
        swORIGIN_ARROWHEAD,
        swWIDE_ARROWHEAD,
        swISOWIDE_ARROWHEAD,
        swRUS_ARROWHEAD,
        swCLOSETOP_ARROWHEAD,
        swCLOSEBOT_ARROWHEAD,
        swNO_ARROWHEAD
    }
}
