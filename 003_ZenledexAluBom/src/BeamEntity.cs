/*
 * Presents one beam as a bill-of-materials entity with a fixed position number and id. GetData
 * first looks for a custom property of the beam component's model under the key's Key. Only when
 * that lookup returns null does it compute a value from the key's predefined accessor.
 * WriteDataToEntity writes into the same custom-property store that GetData reads first.
 */
using System;
using System.Globalization;
using Zenledex.Alu;
using Zenledex.BoMLibrary.DataAccess;
using Zenledex.BoMLibrary.Entities;
using Zenledex.Core;
using Zenledex.Core.Params;
using Zenledex.Types;

namespace Zenledex.AluBom
{
    public class BeamEntity : IBoMEntity
    {
        private readonly AluBeam beam;

        public string EntityType => "AluBeam";
        public string DefiningApplication => "AluFrame Assistant";
        public uint PosNumber { get; }
        public Guid UID { get; }
        public IStructuralBoMEntity Parent { get; set; }

        public BeamEntity(AluBeam beam, uint posNumber, Guid uid)
        {
            this.beam = beam;
            PosNumber = posNumber;
            UID = uid;
        }

        /// <summary>
        /// A null key throws. An accessor without a case here yields an empty string.
        /// </summary>
        public string GetData(PublicAccessKey key)
        {
            if (key is null)
                throw new ArgumentNullException(nameof(key));

            // A stored custom property takes priority over every computed value, including the
            // predefined accessors below.
            var prpValue = beam.Component.GetModel().GetCustomProperties().GetStringEnty(key.Key);
            if (prpValue is not null)
                return prpValue;

            var culture = CultureInfo.InvariantCulture;
            switch (key.Accessor)
            {
                case PublicAccessKey.PredefinedAccessors.Type:
                    return beam.GetTemplate().Id.ToString();
                case PublicAccessKey.PredefinedAccessors.Length:
                    // The length is scaled by 1000 and formatted with the invariant culture, so
                    // 1.25 becomes "1250" and 1.2505 becomes "1250.5", with a dot in any locale.
                    return (beam.GetBoundedLength() * 1000).ToString(culture);
                case PublicAccessKey.PredefinedAccessors.Width:
                    // Item1 of the template's section size gives the width and Item2 gives the
                    // height. Both are scaled by 1000 like the length.
                    return (beam.GetTemplate().SectionSize.Item1 * 1000).ToString(culture);
                case PublicAccessKey.PredefinedAccessors.Height:
                    return (beam.GetTemplate().SectionSize.Item2 * 1000).ToString(culture);
                case PublicAccessKey.PredefinedAccessors.Name:
                    return beam.Component.GetName();
                case PublicAccessKey.PredefinedAccessors.Material:
                    return (beam.Component.GetModel() as IPartModel).GetMaterialName() ?? string.Empty;
                case PublicAccessKey.PredefinedAccessors.Weight:
                    // A model without mass properties gives an empty string rather than "0".
                    var mProperty = beam.Component.GetModel().GetMassProperties();
                    if (mProperty is null)
                        return string.Empty;
                    else
                        return (mProperty.Mass * 1000).ToString(culture);
                default: return "";
            }
        }

        /// <summary>
        /// The final true argument is passed through to the property store unchanged.
        /// </summary>
        public void WriteDataToEntity(string key, string data)
        {
            beam.Component.GetModel().GetCustomProperties().SetStringProperty(key, data, true);
        }
    }
}
