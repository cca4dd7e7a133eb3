/*
 * Lists constraint types numbered implicitly from swConstraintType_INVALIDCTYPE at 0 to
 * swConstraintType_SAMECURVELENGTH at 85, giving 86 named values. Each value is the member's
 * position in the list, so the order must stay fixed for the ints to match those exchanged over
 * COM.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("77E7ABFB-C9AA-4C6A-AC14-05F1AEC611AD")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swConstraintType_e")]
    public enum swConstraintType_e
    {
        /// <summary>
        /// The default 0 is the invalid type, so an unset field of this enum reads as invalid
        /// rather than as a real constraint.
        /// </summary>
        swConstraintType_INVALIDCTYPE,
        swConstraintType_DISTANCE,
        swConstraintType_ANGLE,
        swConstraintType_RADIUS,
        swConstraintType_HORIZONTAL,
        swConstraintType_VERTICAL,
        swConstraintType_TANGENT,
        swConstraintType_PARALLEL,
        swConstraintType_PERPENDICULAR,
        swConstraintType_COINCIDENT,
        swConstraintType_CONCENTRIC,
        swConstraintType_SYMMETRIC,
        swConstraintType_ATMIDDLE,
        swConstraintType_ATINTERSECT,
        swConstraintType_SAMELENGTH,
        swConstraintType_DIAMETER,
        swConstraintType_OFFSETEDGE,
        swConstraintType_FIXED,
        /// <summary>
        /// The ARCANG members run from 18 to 24: ARCANG90 is 18 and ARCANGRIGHT is 24.
        /// </summary>
        swConstraintType_ARCANG90,
        swConstraintType_ARCANG180,
        swConstraintType_ARCANG270,
        swConstraintType_ARCANGTOP,
        swConstraintType_ARCANGBOTTOM,
        swConstraintType_ARCANGLEFT,
        swConstraintType_ARCANGRIGHT,
        swConstraintType_HORIZPOINTS,
        swConstraintType_VERTPOINTS,
        swConstraintType_COLINEAR,
        swConstraintType_CORADIAL,
        swConstraintType_SNAPGRID,
        swConstraintType_SNAPLENGTH,
        swConstraintType_SNAPANGLE,
        swConstraintType_USEEDGE,
        /// <summary>
        /// ELLIPSEANG90 is 33, and this group ends at 39 with ELLIPSEANGRIGHT.
        /// </summary>
        swConstraintType_ELLIPSEANG90,
        swConstraintType_ELLIPSEANG180,
        swConstraintType_ELLIPSEANG270,
        swConstraintType_ELLIPSEANGTOP,
        swConstraintType_ELLIPSEANGBOTTOM,
        swConstraintType_ELLIPSEANGLEFT,
        swConstraintType_ELLIPSEANGRIGHT,
        swConstraintType_ATPIERCE,
        swConstraintType_DOUBLEDISTANCE,
        swConstraintType_MERGEPOINTS,
        swConstraintType_ANGLE3P,
        swConstraintType_ARCLENGTH,
        swConstraintType_NORMAL,
        swConstraintType_NORMALPOINTS,
        swConstraintType_SKETCHOFFSET,
        /// <summary>
        /// The ALONG members occupy 48 to 53. ALONGX3D, further down, is 64 and is not adjacent to
        /// them.
        /// </summary>
        swConstraintType_ALONGX,
        swConstraintType_ALONGY,
        swConstraintType_ALONGZ,
        swConstraintType_ALONGXPOINTS,
        swConstraintType_ALONGYPOINTS,
        swConstraintType_ALONGZPOINTS,
        swConstraintType_PARALLELYZ,
        swConstraintType_PARALLELZX,
        swConstraintType_INTERSECTION,
        swConstraintType_PATTERNED,
        swConstraintType_ISOBYPOINT,
        swConstraintType_SAMEISOPARAM,
        swConstraintType_FITSPLINE,
        swConstraintType_EQUALCURVATURE,
        swConstraintType_EQUALTANGENT,
        swConstraintType_TANGENTFACE,
        swConstraintType_ALONGX3D,
        swConstraintType_ALONGY3D,
        swConstraintType_ALONGXPOINTS3D,
        swConstraintType_ALONGYPOINTS3D,
        /// <summary>
        /// TRACTION is 68. Inserting any member above it would shift this value and every later one
        /// by one.
        /// </summary>
        swConstraintType_TRACTION,
        swConstraintType_BELTTRACTION,
        swConstraintType_BLOCKFIXEDLOCK,
        swConstraintType_BLOCKNORMALLOCK,
        swConstraintType_BLOCKROTATELOCK,
        swConstraintType_FAKESLOTCONSTRAINT,
        swConstraintType_FIXEDSLOT,
        swConstraintType_SAMESLOTS,
        swConstraintType_LINEARPATTCNT,
        swConstraintType_CIRCULARPATTCNT,
        swConstraintType_RADIALOFFSET,
        swConstraintType_PLANAROFFSET,
        swConstraintType_EQUALCURV3DALIGN,
        swConstraintType_FLANGEFACEDIST,
        swConstraintType_CONICRHO,
        swConstraintType_C3TOUCH,
        swConstraintType_DOUBLEANGLE,
        /// <summary>
        /// This is the last member, at 85.
        /// </summary>
        swConstraintType_SAMECURVELENGTH
    }
}
