using Zenledex.BoMLibrary.DataAccess;
using System;
using System.Collections.Generic;

namespace Zenledex.BoMLibrary.Entities
{
    /// <summary>
    /// Represents all entities that can occur in a bill of material
    /// </summary>
    public interface IBoMEntity
    {
        /// <summary>
        /// Gets the type of the entity. Can be derived from the original type/name or enriched with user data.
        /// </summary>
        string EntityType { get; }
        /// <summary>
        /// Gets the parent <see cref="IStructuralBoMEntity"/> of the current entity.
        /// </summary>
        IStructuralBoMEntity Parent { get; set; }
        /// <summary>
        /// Gets the sending application of the entity.
        /// </summary>
        string DefiningApplication { get; }
        /// <summary>
        /// Gets the position number of this enitity.
        /// </summary>
        uint PosNumber { get;  }
        /// <summary>
        /// Gets the uid of the current entity.
        /// </summary>
        Guid UID { get;  }
        /// <summary>
        /// Returns a string representation of the data stored in the entity.
        /// </summary>
        /// <param name="key">The accessor decsribing which data is resquested.</param>
        /// <returns></returns>
        string GetData(PublicAccessKey key);
        /// <summary>
        /// Called by a reader to write a data to the entity.
        /// </summary>
        /// <param name="key">The key (as written in the XML file).</param>
        /// <param name="data">The data that has been read from the file.</param>
        void WriteDataToEntity(string key, string data);
    }
    /// <summary>
    /// Top level element of a bill of material. Connects the entity to a previously recognized building project.
    /// </summary>
    public interface IBoMRootEntity : IStructuralBoMEntity
    {
        /// <summary>
        /// Gets stored header data. Use <see cref="HeaderDataKey"/> instances to access the data.
        /// </summary>
        /// <param name="key">The accessor that describes which data is requested.</param>
        /// <returns>A string representation of the data.</returns>
        string GetHeaderData(HeaderDataKey key);
    }
    /// <summary>
    /// Element of a bill of material that contains other entities. 
    /// </summary>
    public interface IStructuralBoMEntity: IBoMEntity
    {
        /// <summary>
        /// Gets the structural identifier of this element.
        /// </summary>
        string StructureName { get; }
        /// <summary>
        /// Returns a list of <see cref="IBoMEntity"/>s contained within this entity.
        /// </summary>
        /// <returns></returns>
        List<IBoMEntity> GetChildren();
    }
}
