/*
 * Lists bitmap labels for controls, numbered from 1, so each value equals its position.
 * swBitmapLabel_LinearDistance is 1 and swBitmapLabel_SelectBoundary is 25, while the default 0
 * names no member.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
    [Guid("9E1864C6-B5D2-4190-AA9B-3B2FAB7C54CC")]
    [TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swControlBitmapLabelType_e")]
    public enum swControlBitmapLabelType_e
    {
        swBitmapLabel_LinearDistance = 1,
        swBitmapLabel_AngularDistance,
        swBitmapLabel_SelectEdgeFaceVertex,
        swBitmapLabel_SelectFaceSurface,
        swBitmapLabel_SelectVertex,
        swBitmapLabel_SelectFace,
        swBitmapLabel_SelectEdge,
        swBitmapLabel_SelectFaceEdge,
        swBitmapLabel_SelectComponent,
        /// <summary>
        /// Diameter is 10 and Radius is 11.
        /// </summary>
        swBitmapLabel_Diameter,
        swBitmapLabel_Radius,
        /// <summary>
        /// LinearDistance1 and LinearDistance2 are 12 and 13, separate from plain LinearDistance at
        /// 1. Thickness1 and Thickness2 follow at 14 and 15.
        /// </summary>
        swBitmapLabel_LinearDistance1,
        swBitmapLabel_LinearDistance2,
        swBitmapLabel_Thickness1,
        swBitmapLabel_Thickness2,
        swBitmapLabel_LinearPattern,
        swBitmapLabel_CircularPattern,
        swBitmapLabel_Width,
        swBitmapLabel_Depth,
        swBitmapLabel_KFactor,
        swBitmapLabel_BendAllowance,
        swBitmapLabel_BendDeduction,
        swBitmapLabel_RipGap,
        swBitmapLabel_SelectProfile,
        swBitmapLabel_SelectBoundary
    }
}
