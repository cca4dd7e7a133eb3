/*
 * Wraps a SolidWorks API dimension, caching its full name once for display and reading or writing
 * its numeric value through the system-value calls. Each API call sits in a try block that turns a
 * COM ExternalException into CadInteropException. A null or failed result becomes a
 * CadCallException naming the member. That exception is not an ExternalException, so it passes the
 * catch unchanged. Reads use the active configuration, while writes apply to all configurations.
 */
using System;

using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.Numerics;
using Zenledex.Core.Sw.Internal;
using Zenledex.Core.Sw.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw {
    /// <summary>
    /// Dimension class implementing the <see cref="IDimension"/> interface.
    /// </summary>
    public class Dimension : IDimension {

        #region Private

        /// <summary>
        /// Stores the full dimension name.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// Gets the corresponding SolidWorks API dimension object.
        /// </summary>
        internal SolidWorks.Interop.sldworks.Dimension ApiDimension { get; }

        #endregion

        #region Internal

        /// <summary>
        /// Initializes a new instance of the SwDimension class.
        /// </summary>
        /// <param name="apiDimension">The SOLIDWORKS API dimension object to be encapsulated.</param>
        internal Dimension(SolidWorks.Interop.sldworks.Dimension apiDimension) {
            // A null argument fails here with ArgumentNullException, before any COM access is
            // attempted.
            ApiDimension = apiDimension ?? throw new ArgumentNullException(nameof(apiDimension));
            try {
                // FullName is read once and cached, so ToString never touches COM and cannot raise
                // interop errors later.
                name = apiDimension.FullName;
                if (name == null) {
                    // A null FullName is treated as a failed API call rather than being stored.
                    throw new CadCallException(apiDimension.GetFullMemberName(nameof(apiDimension.FullName)));
                }
            } catch (System.Runtime.InteropServices.ExternalException ex) {
                throw new CadInteropException(ex);
            }
        }

        #endregion

        #region Public

        /// <inheritdoc />
        public override string ToString() {
            // Formats the cached full name through a resource string. It does not use the live
            // Name that GetName returns.
            return string.Format(InternalStrings.DimensionWithName, name);
        }

        /// <inheritdoc />
        public string GetName() {
            try {
                // Name is re-read from the API on every call, so it reflects the current value
                // rather than the cached full name.
                String dimName = ApiDimension.Name;
                if (dimName == null) {
                    throw new CadCallException(ApiDimension.GetFullMemberName(nameof(ApiDimension.Name)));
                }
                return dimName;
            } catch (System.Runtime.InteropServices.ExternalException ex) {
                throw new CadInteropException(ex);
            }
        }

        /// <inheritdoc />
        public double GetValue() {
            try {
                // GetSystemValue3 returns an array of values in system units; with
                // swThisConfiguration and no configuration names, element 0 is the value in the
                // active configuration.
                double[] results = ApiDimension.GetSystemValue3((int)swInConfigurationOpts_e.swThisConfiguration, null);
                // This guards the index below, so a null or empty array is reported as a call
                // failure instead of an IndexOutOfRangeException.
                if (results == null || results.Length < 1) {
                    throw new CadCallException(ApiDimension.GetFullMemberName(nameof(ApiDimension.GetSystemValue3)));
                }
                return results[0];
            } catch (System.Runtime.InteropServices.ExternalException ex) {
                throw new CadInteropException(ex);
            }
        }

        /// <inheritdoc />
        public void SetValue(double value) {
            try {
                // The write targets all configurations, unlike GetValue, which reads only the
                // active one; the integer status is cast to the enum for the check.
                var result = (swSetValueReturnStatus_e)ApiDimension.SetSystemValue3(value, (int)swSetValueInConfiguration_e.swSetValue_InAllConfigurations, null);
                if (result != swSetValueReturnStatus_e.swSetValue_Successful) {
                    string resultDescription;
                    // Three known statuses get specific messages; any other non-success status
                    // falls through to UndefinedError.
                    switch (result) {
                        case swSetValueReturnStatus_e.swSetValue_DrivenDimension: {
                            resultDescription = InternalStrings.DimensionDriven;
                            break;
                        }
                        case swSetValueReturnStatus_e.swSetValue_FrozenFeatureOwner: {
                            resultDescription = InternalStrings.DimensionOwnerFrozen;
                            break;
                        }
                        case swSetValueReturnStatus_e.swSetValue_InvalidValue: {
                            resultDescription = InternalStrings.DimensionInvalidValue;
                            break;
                        }
                        default: {
                            resultDescription = InternalStrings.UndefinedError;
                            break;
                        }
                    }
                    throw new CadCallException(ApiDimension.GetFullMemberName(nameof(ApiDimension.SetSystemValue3)), resultDescription);
                }
            } catch (System.Runtime.InteropServices.ExternalException ex) {
                throw new CadInteropException(ex);
            }
        }
        #endregion
    }
}
