using System;
using System.Runtime.InteropServices;

using SolidWorks.Interop.swconst;

using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Sw.Internal;
using ExtrudeFeatureData2 = SolidWorks.Interop.sldworks.ExtrudeFeatureData2;

namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Represents an extruded cut feature.
    /// </summary>
    /// <remarks>
    /// This object is a specialized version of the <see cref="IFeature"/> object meant for extruded cut operations.
    /// </remarks>
    public class ExtrudeCut : Feature, IExtrudeCut
    {
        internal ExtrudeFeatureData2 ApiExtrudeCutData { get; }



        /// <summary>
        /// Initializes a new instance of the <see cref="ExtrudeCut"/> class.
        /// </summary>
        /// <param name="apiFeature">The API version of the feature.</param>
        /// <param name="context">The context.</param>
        /// <exception cref="ArgumentException">The feature is not an extruded cut.</exception>
        /// <exception cref="CadInteropException">An Interop error occurred.</exception>
        /// <exception cref="CadCallException">An external call failed.</exception>
        internal ExtrudeCut(SolidWorks.Interop.sldworks.Feature apiFeature, ModelDoc context) : base(apiFeature, context, Enums.ObjectType.ExtrudedCut)
        {
            try
            {
                // Verify the feature type
                string typeName = apiFeature.GetTypeName2() ?? throw new CadCallException(Functions.GetFullMemberName(apiFeature, nameof(apiFeature.GetTypeName2)));
                // GetTypeName2 reports "ICE" for some cuts, so the older GetTypeName is asked
                // instead to get the underlying type; only "Cut" is accepted below.
                if (typeName == "ICE")
                {
                    typeName = apiFeature.GetTypeName() ?? throw new CadCallException(Functions.GetFullMemberName(apiFeature, nameof(apiFeature.GetTypeName)));
                }
                if (typeName != "Cut")
                {
                    throw new ArgumentException("The feature is not an extruded cut.");
                }

                // The definition is read once here and kept; GetDepth and GetEnd both read through
                // this cached object rather than asking the feature again.
                ApiExtrudeCutData = (ExtrudeFeatureData2)apiFeature.GetDefinition() ?? throw new CadCallException(Functions.GetFullMemberName(apiFeature, nameof(apiFeature.GetDefinition)));
            }
            catch (ExternalException exception)
            {
                // Only ExternalException from the COM layer is wrapped; the ArgumentException for
                // a wrong feature type passes through unchanged.
                throw new CadInteropException(exception);
            }
        }


        /// <summary>
        /// Gets the depth of the extruded cut.
        /// </summary>
        /// <returns>The depth of the extruded cut.</returns>
        /// <exception cref="InvalidOperationException">The extruded cut is not defined by depth.</exception>
        /// <exception cref="CadInteropException">An Interop error occurred.</exception>
        public double GetDepth()
        {
            // Depth has meaning only for a blind end, so any other end condition is refused before
            // the API is asked for a depth.
            if (GetEnd() != Enums.ExtrudeEnd.Blind)
            {
                throw new InvalidOperationException("The extrusion is not defined by depth.");
            }
            try
            {
                // The argument true asks for the forward direction of the cut; a second direction,
                // if any, is not read.
                return ApiExtrudeCutData.GetDepth(true);
            }
            catch (ExternalException exception)
            {
                throw new CadInteropException(exception);
            }
        }

        /// <summary>
        /// Gets the end condition of the extruded cut.
        /// </summary>
        /// <returns>The end condition of the extruded cut.</returns>
        /// <exception cref="Exception">Enum not defined exception.</exception>
        /// <exception cref="CadInteropException">An Interop error occurred.</exception>
        /// <exception cref="CadCallException">An external call failed.</exception>
        public Enums.ExtrudeEnd GetEnd()
        {
            try
            {
                // The end condition is read for the forward direction only, matching GetDepth.
                swEndConditions_e endCondition = (swEndConditions_e)ApiExtrudeCutData.GetEndCondition(true);
                // Values outside the enum, and the up-to-surface and up-to-vertex conditions, have
                // no counterpart in ExtrudeEnd and are reported as a failed call rather than
                // mapped.
                if (!Enum.IsDefined(typeof(swEndConditions_e), endCondition) || endCondition == swEndConditions_e.swEndCondUpToSurface ||
                    endCondition == swEndConditions_e.swEndCondUpToVertex)
                {
                    throw new CadCallException(Functions.GetFullMemberName(ApiExtrudeCutData, nameof(ApiExtrudeCutData.GetEndCondition)));
                }

                switch (endCondition)
                {
                    case swEndConditions_e.swEndCondBlind:
                        return Enums.ExtrudeEnd.Blind;

                    case swEndConditions_e.swEndCondMidPlane:
                        return Enums.ExtrudeEnd.MidPlane;

                    case swEndConditions_e.swEndCondOffsetFromSurface:
                        return Enums.ExtrudeEnd.OffsetFromSurface;

                    // The inverse of the mapping ModelDoc.AddExtrudeCut writes.
                    case swEndConditions_e.swEndCondThroughAll:
                        return Enums.ExtrudeEnd.ThroughAll;

                    case swEndConditions_e.swEndCondThroughAllBoth:
                        return Enums.ExtrudeEnd.ThroughAllBoth;

                    case swEndConditions_e.swEndCondThroughNext:
                        return Enums.ExtrudeEnd.ThroughNext;

                    case swEndConditions_e.swEndCondUpToBody:
                        return Enums.ExtrudeEnd.UpToBody;

                    case swEndConditions_e.swEndCondUpToNext:
                        return Enums.ExtrudeEnd.UpToNext;

                    case swEndConditions_e.swEndCondUpToSelection:
                        return Enums.ExtrudeEnd.UpToSelection;

                    default:
                        // Reached only by a defined enum value that none of the cases above
                        // covers.
                        throw new Exception("Invalid enum value.");
                }
            }
            catch (ExternalException exception)
            {
                throw new CadInteropException(exception);
            }
        }
    }
}
