/*
 * Wraps SolidWorks reference plane feature data, exposing the angle, the selection access pair and
 * ways to set or read the plane's references. Wrapper arguments are unwrapped through
 * IWrapper.Data before being handed to SolidWorks, while GetSelections returns the raw COM objects
 * unwrapped.
 */
#region Usings

using System;
using System.Linq;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Sketches;
using SwConst = SolidWorks.Interop.swconst;
using SwData = SolidWorks.Interop.sldworks;
using static Zenledex.Core.Wrapper.Extensions;

#endregion

namespace Zenledex.Core.Wrapper.FeatureData
{
    public class RefPlaneData : IWrapper, IHasConverter<RefPlaneData>
    {

        #region Properties

        internal SwData.RefPlaneFeatureData RefPlaneFeatureData;

        /// <summary>
        /// Assigning anything other than a RefPlaneFeatureData throws InvalidCastException from the
        /// cast.
        /// </summary>
        object IWrapper.Data { get { return RefPlaneFeatureData; } set { RefPlaneFeatureData = (SwData.RefPlaneFeatureData)value; } }

        IConverter<RefPlaneData> IHasConverter<RefPlaneData>.GetConverter() { return RefPlaneData.Converter; }

        internal static IConverter<RefPlaneData> Converter { get; } = new WrapperConverter<SwData.RefPlaneFeatureData, RefPlaneData>();

        public double Angle { get { return RefPlaneFeatureData.Angle; } set { RefPlaneFeatureData.Angle = value; } }

        #endregion


        #region Methods

        public bool AccessSelections(ModelDoc topLevelDocument, Component owningComponent)
        {
            return RefPlaneFeatureData.AccessSelections(topLevelDocument?.modelDoc, owningComponent?.SwComponent);
        }

        public void ReleaseSelectionAccess()
        {
            RefPlaneFeatureData.ReleaseSelectionAccess();
        }

        /// <summary>
        /// Sets one reference slot through the interface's indexed property; the enum value becomes
        /// the index, and the wrapper's raw COM object is stored.
        /// </summary>
        public void SetReference(SwConst.swRefPlaneReferenceIndex_e index, IWrapper wrappedObject)
        {
            ((SwData.IRefPlaneFeatureData)RefPlaneFeatureData)[(int)index] = wrappedObject.Data;
        }

        public void SetSelections(IWrapper[] wrappedObjects)
        {
            // Replaces the whole selection list with the unwrapped objects, keeping the argument
            // order; a null array or element throws here.
            RefPlaneFeatureData.Selections = wrappedObjects.Select(obj => obj.Data).ToArray();
        }

        public object[] GetSelections()
        {
           // Returns the raw COM objects without converting them to wrapper types.
           return (object[])RefPlaneFeatureData.Selections;
        }

        #endregion


        #region Constructors



        #endregion

    }
}
