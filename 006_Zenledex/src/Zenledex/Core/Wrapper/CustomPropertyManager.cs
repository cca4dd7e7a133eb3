using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper.Base;
using System;
using System.Collections.Generic;

namespace Zenledex.Core.Wrapper
{
    /// <summary>
    /// Reads and writes document custom properties through the native manager.
    /// </summary>
    public sealed class CustomPropertyManager : IWrapper, IHasConverter<CustomPropertyManager>
    {
        internal static IConverter<CustomPropertyManager> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.CustomPropertyManager, CustomPropertyManager>();

        internal SolidWorks.Interop.sldworks.CustomPropertyManager SwCustomPropertyManager;
        object IWrapper.Data { get => SwCustomPropertyManager; set => SwCustomPropertyManager = (SolidWorks.Interop.sldworks.CustomPropertyManager)value; }

        IConverter<CustomPropertyManager> IHasConverter<CustomPropertyManager>.GetConverter()
        {
            return Converter;
        }

        /// <summary>
        /// Adds a string part or assembly custom property or links a string part or assembly custom property to a configuration specific property.
        /// </summary>
        /// <param name="propertyName">Name of the custom property to add.</param>
        /// <param name="value">Value of the custom property.</param>
        /// <returns><c>true</c> if the property was created successfully.</returns>
        public bool AddStringProperty(string propertyName, string value)
        {
            // The delete-and-add option replaces any existing property of the same name; only a
            // result of 0 counts as success.
            int result = SwCustomPropertyManager.Add3(propertyName, (int)SolidWorks.Interop.swconst.swCustomInfoType_e.swCustomInfoText, value, (int)SolidWorks.Interop.swconst.swCustomPropertyAddOption_e.swCustomPropertyDeleteAndAdd);
            return result == 0;
        }
        /// <summary>
        /// Adds a number part or assembly custom property or links a number part or assembly custom property to a configuration specific property.
        /// </summary>
        /// <param name="propertyName">Name of the custom property to add.</param>
        /// <param name="value">Value of the custom property.</param>
        /// <returns><c>true</c> if the property was created successfully.</returns>
        public bool AddNumberProperty(string propertyName, double value)
        {
            // The number is written in invariant culture, so 1.5 is stored as "1.5" and never as
            // "1,5", whatever the thread locale.
            int result = SwCustomPropertyManager.Add3(propertyName, (int)SolidWorks.Interop.swconst.swCustomInfoType_e.swCustomInfoNumber, value.ToString(System.Globalization.CultureInfo.InvariantCulture), (int)SolidWorks.Interop.swconst.swCustomPropertyAddOption_e.swCustomPropertyDeleteAndAdd);
            return result == 0;
        }

        /// <summary>
        /// Gets the evaluated value of the specified custom property.
        /// </summary>
        /// <param name="propertyName">Name of the custom property.</param>
        /// <param name="value">The value found in the variable; null if not found</param>
        /// <returns><c>true</c> if a value was found.</returns>
        public bool TryGetStringProperty(string propertyName, out string value)
        {
            // The value is set to null first so that it is null on the not-found path.
            value = null;
            // Passing false for the cache option asks for the value to be evaluated rather than
            // taken from a cache.
            int result = SwCustomPropertyManager.Get6(propertyName, false, out string resolved, out string linked, out bool wasResolved, out bool linkedToProp);
            // Only the NotPresent result means not found; every other result code still reports
            // success.
            if (result == (int)SolidWorks.Interop.swconst.swCustomInfoGetResult_e.swCustomInfoGetResult_NotPresent)
            {
                // Custom property not found
                return false;
            }


            // When the value was resolved, the linked string is returned; otherwise the resolved
            // string is returned.
            value = wasResolved ? linked : resolved;
            return true;
        }
        /// <summary>
        /// Gets the evaluated value of the specified custom property or an empty string if the property was not found.
        /// </summary>
        public string GetStringPropertyOrEmpty(string propertyName)
        {
            if (TryGetStringProperty(propertyName, out var value))
            {
                return value;
            }
            // An empty return does not tell a missing property apart from a property whose value
            // is empty.
            return "";
        }
        /// <summary>
        /// Gets the evaluated value of the specified custom property, or throws an exception if it could not be found.
        /// </summary>
        /// <exception cref="ArgumentException">Could not find a custom property with the given name.</exception>
        public string GetStringPropertyStrict(string propertyName)
        {
            if (TryGetStringProperty(propertyName, out var value))
            {
                return value;
            }
            // The property name is included in the exception message to help diagnose the failure.
            throw new ArgumentException(GenericErrorHandling.BuildExceptionMessage("A custom property with the given name was not found.", new (string, object)[] { ("propertyName", propertyName) }));
        }

        /// <summary>
        /// Deletes a part or assembly custom property.
        /// </summary>
        /// <param name="propertyName">Name of property to delete.</param>
        public SolidWorks.Interop.swconst.swCustomInfoDeleteResult_e DeleteProperty(string propertyName)
        {
            var deleteResult = (SolidWorks.Interop.swconst.swCustomInfoDeleteResult_e)SwCustomPropertyManager.Delete2(propertyName);
            return deleteResult;
        }

        /// <summary>
        /// Gets the name, data type, and strings residing in this document's custom properties at the document level.
        /// </summary>
        /// <returns>List of custom properties</returns>
        public List<CustomPropertyInfo> GetAll()
        {
            List<CustomPropertyInfo> properties = new List<CustomPropertyInfo>();
            // The arrays are created empty before the call because GetAll3 fills them through ref
            // parameters.
            object propNames = Array.Empty<object>();
            object propTypes = Array.Empty<object>();
            object propValues = Array.Empty<object>();
            object resolved = Array.Empty<object>();
            object linked = Array.Empty<object>();
            int numProps = SwCustomPropertyManager.GetAll3(ref propNames, ref propTypes, ref propValues, ref resolved, ref linked);

            // The casts assume the call filled the arrays; with no properties, a null array would
            // make the loop read nothing, since numProps is 0.
            string[] propertyNames = (string[])propNames;
            int[] propertyTypes = (int[])propTypes;
            string[] propertyValues = (string[])propValues;
            int[] resolvedVal = (int[])resolved;
            int[] linkedVal = (int[])linked;
            // numProps is used as the count for all five parallel arrays, indexed together.
            for (int i = 0; i < numProps; i++)
            {
                properties.Add(new CustomPropertyInfo(
                    propertyNames[i],
                    (SolidWorks.Interop.swconst.swCustomInfoType_e)propertyTypes[i],
                    propertyValues[i],
                    (SolidWorks.Interop.swconst.swCustomInfoGetResult_e)resolvedVal[i],
                    linkedVal[i]));
            }
            return properties;
        }

        /// <summary>
        /// An immutable snapshot of one property as returned by GetAll.
        /// </summary>
        public readonly struct CustomPropertyInfo
        {
            public readonly string PropertyName;
            public readonly SolidWorks.Interop.swconst.swCustomInfoType_e PropertyType;
            public readonly string Value;
            public readonly SolidWorks.Interop.swconst.swCustomInfoGetResult_e Resolved;
            public readonly int Linked;
            public CustomPropertyInfo(string PropertyName, SolidWorks.Interop.swconst.swCustomInfoType_e PropertyType, string Value, SolidWorks.Interop.swconst.swCustomInfoGetResult_e Resolved, int Linked)
            {
                this.PropertyName = PropertyName;
                this.PropertyType = PropertyType;
                this.Value = Value;
                this.Resolved = Resolved;
                this.Linked = Linked;
            }
        }
    }
}
