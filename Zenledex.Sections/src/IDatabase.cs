using System;

namespace Zenledex.Sections
{
    /// <summary>
    /// Storage of sections by uid.
    /// </summary>
    public interface IDatabase
    {
        void InsertSection(Guid uid, Section section);

        /// <summary>
        /// Null when no section is stored under the uid.
        /// </summary>
        Section GetSection(Guid uid);

        void DeleteSection(Guid uid);
    }
}
