using Zenledex.Core.Enums;

namespace Zenledex.Core {
    /// <summary>
    /// Represents a property collection, containing key, value pairs which can be used to associate values with an entity.
    /// </summary>
    public interface ICustomProperties {
        /// <summary>
        /// Sets a string value to the configured property.
        /// </summary>
        /// <param name="key">The key of the property.</param>
        /// <param name="value">The value to set.</param>
        /// <param name="overwrite">If <c>true</c>, the value will be overwritten if it already exists.
        /// If <c>false</c>, a exception will be thorwm, if the property already exists.</param>
        void SetStringProperty(string key, string value, bool overwrite);

        /// <summary>
        /// Gets a string value for a given key.
        /// </summary>
        /// <param name="key">The key of the property entry.</param>
        /// <returns>The value of the entry, if exists or <c>null</c>.</returns>
        string GetStringEnty(string key);

        /// <summary>
        /// Gets all entry keys for a collection.
        /// </summary>
        /// <param name="type">The type to get the keys from.</param>
        /// <returns>A list of element names or empty array if not present.</returns>
        string[] GetEntryKeys(CustomPropertyType type);

        /// <summary>
        /// Deletes a given property entry.
        /// </summary>
        /// <param name="key">The key of the property.</param>
        void DeleteEntry(string key);
    }
}
