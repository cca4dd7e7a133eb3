/*
 * Presents one connection part as a bill-of-materials entity with a fixed position number and id.
 * GetData returns a stored custom property of the component's model when one exists. Otherwise it
 * computes only the type, material or weight. WriteDataToEntity discards its input, unlike the
 * beam entity.
 */
using System;
using System.Globalization;
using System.IO;
using Zenledex.Alu;
using Zenledex.BoMLibrary.DataAccess;
using Zenledex.BoMLibrary.Entities;
using Zenledex.Core;
using Zenledex.Core.Params;

namespace Zenledex.AluBom
{
    public class PartEntity : IBoMEntity
    {
        private readonly AluPart part;

        public string EntityType => "AluConnectionPart";
        public string DefiningApplication => "AluFrame Assistant";
        public uint PosNumber { get; }
        public Guid UID { get; }
        public IStructuralBoMEntity Parent { get; set; }

        public PartEntity(AluPart part, uint posNumber, Guid uid)
        {
            this.part = part;
            PosNumber = posNumber;
            UID = uid;
        }

        public string GetData(PublicAccessKey key)
        {
            if (key is null)
                throw new ArgumentNullException(nameof(key));

            // The stored property wins over computed values, exactly as for beams.
            var prpValue = part.Component.GetModel().GetCustomProperties().GetStringEnty(key.Key);
            if (prpValue is not null)
                return prpValue;

            var culture = CultureInfo.InvariantCulture;
            switch (key.Accessor)
            {
                case PublicAccessKey.PredefinedAccessors.Type:
                    // The type is the model title without directory and extension, so
                    // "Bracket.part" yields "Bracket".
                    return Path.GetFileNameWithoutExtension(part.Component.GetModel().GetTitle());
                case PublicAccessKey.PredefinedAccessors.Material:
                    return (part.Component.GetModel() as IPartModel).GetMaterialName() ?? string.Empty;
                case PublicAccessKey.PredefinedAccessors.Weight:
                    // Mass is scaled by 1000 in the invariant culture. Missing mass properties
                    // give an empty string.
                    var mProperty = part.Component.GetModel().GetMassProperties();
                    if (mProperty is null)
                        return string.Empty;
                    else
                        return (mProperty.Mass * 1000).ToString(culture);
                // Parts have no length, width, height or name accessor, so those requests fall
                // through to an empty string.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Data written through a part entity is dropped. Only properties set elsewhere on the
        /// model can override the computed values.
        /// </summary>
        public void WriteDataToEntity(string key, string data)
        {

        }
    }
}
