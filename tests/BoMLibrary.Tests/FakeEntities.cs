/*
 * Fakes of the entities that the BOM export reads. FakeEntity answers GetData from a fixed map of
 * four accessors, and FakeAssembly adds children and header data, so the tests can build trees of
 * any depth from the two classes.
 */
using System;
using System.Collections.Generic;
using Zenledex.BoMLibrary.DataAccess;
using Zenledex.BoMLibrary.Entities;

namespace BoMLibrary.Tests
{
    /// <summary>A BoM entity as the CAD side gives it: type, number and values by accessor.</summary>
    internal class FakeEntity : IBoMEntity
    {
        /// <summary>
        /// Only the identifier, the material, the length and the weight are filled in. The defaults
        /// are empty strings.
        /// </summary>
        private readonly Dictionary<PublicAccessKey.PredefinedAccessors, string> values;

        public FakeEntity(string type, uint posNumber, string name, string material = "", string length = "", string weight = "")
        {
            EntityType = type;
            PosNumber = posNumber;
            values = new Dictionary<PublicAccessKey.PredefinedAccessors, string>
            {
                [PublicAccessKey.PredefinedAccessors.Identifier] = name,
                [PublicAccessKey.PredefinedAccessors.Material] = material,
                [PublicAccessKey.PredefinedAccessors.Length] = length,
                [PublicAccessKey.PredefinedAccessors.Weight] = weight,
            };
        }

        public string EntityType { get; }
        public IStructuralBoMEntity Parent { get; set; }
        public string DefiningApplication => "Test";
        public uint PosNumber { get; }
        public Guid UID { get; } = Guid.NewGuid();
        /// <summary>
        /// Any accessor missing from the map reads as an empty string.
        /// </summary>
        public string GetData(PublicAccessKey key) => values.TryGetValue(key.Accessor, out var value) ? value : "";
        /// <summary>
        /// Writes are ignored, so data written back by the export is never stored.
        /// </summary>
        public void WriteDataToEntity(string key, string data) { }
    }

    internal class FakeAssembly : FakeEntity, IBoMRootEntity
    {
        private readonly List<IBoMEntity> children;

        /// <summary>
        /// The assembly is built as an entity with no material, length or weight. The children are
        /// copied into a new list, so later changes to the array passed in have no effect.
        /// </summary>
        public FakeAssembly(string type, uint posNumber, string name, params IBoMEntity[] children) : base(type, posNumber, name)
        {
            StructureName = name;
            this.children = new List<IBoMEntity>(children);
        }

        public string StructureName { get; }
        /// <summary>
        /// A new list is returned on each call, so callers cannot change the stored children.
        /// </summary>
        public List<IBoMEntity> GetChildren() => new List<IBoMEntity>(children);
        /// <summary>
        /// Only the customer name has a value, "ACME", which the export test expects in cell C1.
        /// </summary>
        public string GetHeaderData(HeaderDataKey key) => key.Accessor == HeaderDataKey.HeaderDataAccessor.CustomerName ? "ACME" : "";
    }
}
