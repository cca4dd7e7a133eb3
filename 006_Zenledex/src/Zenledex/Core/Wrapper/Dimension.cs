using System;
using System.Linq;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper.Base;
using Microsoft.CSharp.RuntimeBinder;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Interfaces;

namespace Zenledex.Core.Wrapper
{
    /// <summary>
    /// Wrapper object for <see cref="Dimension"/> object
    /// </summary>
    public sealed class Dimension: IWrapper, IHasConverter<Dimension>, ISelectable
    {
        /// <inheritdoc />
        object IWrapper.Data
        {
            get => SwDimension;
            // The cast throws if the object is not a SolidWorks Dimension.
            set => SwDimension = (SolidWorks.Interop.sldworks.Dimension) value;
        }

        /// <inheritdoc />
        IConverter<Dimension> IHasConverter<Dimension>.GetConverter()
        {
            return Converter;
        }

        /// <inheritdoc cref="SolidWorks.Interop.sldworks.Dimension"/>
        internal SolidWorks.Interop.sldworks.Dimension SwDimension;

        /// <inheritdoc cref="SolidWorks.Interop.sldworks.Dimension"/>
        internal static IConverter<Dimension> Converter { get; } =
            new WrapperConverter<SolidWorks.Interop.sldworks.Dimension, Dimension>();

        /// <inheritdoc cref="IDimension.Name"/>
        public string Name
        {
            get => SwDimension.Name;
            set => SwDimension.Name = value;
        }

        /// <summary>
        /// Returns the feature associated with the dimension
        /// </summary>
        /// <returns><see cref="Entities.Feature"/></returns>
        public Entities.Feature GetFeature()
        {
            return Entities.Feature.Converter.Convert(SwDimension.GetFeatureOwner());
        }

        /// <inheritdoc />
        public bool Select(bool append, SelectData selectData)
        {
            // Selection goes through the owning feature, so whatever that feature's Select returns
            // is returned here.
            return GetFeature().Select(append, selectData);
        }

        /// <inheritdoc />
        public void SelectStrict(bool append, SelectData selectData)
        {
            if (!Select(append, selectData))
                throw new SolidworksException("Could not select dimension");
        }

        /// <summary>
        /// Returns the raw system value of the dimension
        /// </summary>
        /// <returns>Raw value of dimension</returns>
        public double GetSystemValue()
        {
            // Reads the value for the active configuration only; other configurations can hold a
            // different value.
            double[] value = SwDimension.GetSystemValue3(
                (int) swInConfigurationOpts_e.swThisConfiguration, null);
            // The API can hand back null or an empty array, so this checks before taking the first
            // element.
            if(value == null || !value.Any())
                throw new SolidworksException("Could not get system value from dimension.");

            return value[0];
        }

        /// <summary>
        /// Sets the raw system value of the dimension
        /// </summary>
        /// <param name="newValue">New raw dimension value</param>
        /// <returns><see langword="true"/> if value successfully set</returns>
        public bool SetSystemValue(double newValue)
        {
            // Anything other than the success status counts as failure, so a partly applied change
            // also returns false.
            return SwDimension.SetSystemValue3(newValue, (int)swSetValueInConfiguration_e.swSetValue_InThisConfiguration,
                null) == (int)swSetValueReturnStatus_e.swSetValue_Successful;
        }

        /// <summary>
        /// Returns the dimension type
        /// </summary>
        /// <returns><see cref="swDimensionParamType_e"/></returns>
        public swDimensionParamType_e GetDimensionType()
        {
            // The cast to IDimension is needed because GetType here means the COM dimension type,
            // not object.GetType.
            return (swDimensionParamType_e) ((IDimension) SwDimension).GetType();
        }
    }
}
