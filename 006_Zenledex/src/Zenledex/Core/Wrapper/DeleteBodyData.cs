using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Zenledex.Core.Wrapper.Base;

using SwConst = SolidWorks.Interop.swconst;
using SwComp = SolidWorks.Interop.sldworks;
using Convert = System.Convert;

namespace Zenledex.Core.Wrapper
{
    /// <summary>
    /// Enthält die Definition der zu löschenden Körper
    /// </summary>
    public class DeleteBodyData : IWrapper, IHasConverter<DeleteBodyData>
    {
        /// <summary>
        /// The wrapped interop object; every property and method below reads and writes it
        /// directly, so it must be set before use.
        /// </summary>
        internal SwComp.DeleteBodyFeatureData SwDeleteBodyData;
        object IWrapper.Data { get { return SwDeleteBodyData; } set { SwDeleteBodyData = (SwComp.DeleteBodyFeatureData)value; } }
        IConverter<DeleteBodyData> IHasConverter<DeleteBodyData>.GetConverter() { return Converter; }
        internal static IConverter<DeleteBodyData> Converter { get; } = new WrapperConverter<SwComp.DeleteBodyFeatureData, DeleteBodyData>();

        /// <summary>
        /// Ruft den Wert ab, der angibt, ob der Körper nach Abschluss des Features gelöscht werden soll.
        /// Legt diesen Wert fest.
        /// </summary>
        public bool KeepBodies { get { return SwDeleteBodyData.KeepBodies; } set { SwDeleteBodyData.KeepBodies = value; } }

        /// <summary>
        /// Das Array von Bodies, die bei der Ausführung des Features gelöscht werden sollen.
        /// Gibt ein Array von {@link Body2} Objekten zurück, die darstellen Körper zu gelöscht werden, wenn Dieser Delete-Body-Feature
        /// ausgeführt wird.
        /// </summary>
        public IEnumerable<Body> GetBodies()
        {
            // A null Bodies array from the interop object yields an empty sequence instead of
            // failing on the cast; each element is wrapped through the Body converter.
            return ((object[])(SwDeleteBodyData.Bodies ?? Array.Empty<object>())).Select(b => Body.Converter.Convert(b));
        }

        /// <summary>
        /// Das Array von Bodies, die bei der Ausführung des Features gelöscht werden sollen.
        /// Legt ein Array von {@link Body2} Objekten zurück, die darstellen Körper zu gelöscht werden, wenn Dieser Delete-Body-Feature
        /// ausgeführt wird.
        /// </summary>
        public void SetBodies(IEnumerable<Body> bodies)
        {
            // Each wrapper is unwrapped to its native body so the interop property receives an
            // array of raw COM objects; a null sequence throws here.
            var swBodyArray = bodies.Select(b => b.SwBody).ToArray();
            SwDeleteBodyData.Bodies = swBodyArray;
        }

        /// <summary>
        /// Ermittelt Benutzerauswahl.
        /// </summary>
        public bool AccessSelections(ModelDoc modelDoc, Component component)
        {
            // A null component is passed on as null, so the selections are read for the document
            // itself rather than for a component in an assembly.
            return SwDeleteBodyData.AccessSelections(modelDoc.modelDoc, component?.SwComponent);
        }
    }
}
