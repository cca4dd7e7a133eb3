using System.Collections.Generic;
using System.IO;

using Zenledex.Core.Enums;

namespace Zenledex.Core {
    /// <summary>
    /// Describes a running CAD system.
    /// </summary>
    public interface ICadInstance {
        #region Public Properties

        /// <summary>
        /// A collections of characters which cannot be used for any model names.
        /// </summary>
        IReadOnlyCollection<char> InvalidNameChars { get; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the active model in the CAD.
        /// </summary>
        /// <returns>The model that is currently active, or <code>null</code> if no model is active.</returns>
        IModel GetActiveModel();

        /// <summary>
        /// Activates a given model.
        /// </summary>
        /// <param name="model">The model to activate.</param>
        void ActivateModel(IModel model);

        /// <summary>
        /// Closes a given model.
        /// </summary>
        /// <param name="model">The model to close.</param>
        void CloseModel(IModel model);

        /// <summary>
        /// Closes a model by its title.
        /// </summary>
        /// <param name="modelTitle">The title of the model to close.</param>
        void CloseModelByTitle(string modelTitle);

        /// <summary>
        /// Opens a model from a given path.
        /// <para>The model will not be activated.</para>
        /// </summary>
        /// <param name="file">The file path.</param>
        /// <param name="readOnly">True to open the model in read only state.</param>
        /// <param name="visible">True to show the model to the user as they interact with the drawing, false to keep it hidden.</param>
        /// <returns>The newly created document object.</returns>
        IModel OpenModelFile(FileInfo file, bool readOnly, bool visible);

        /// <summary>
        /// Opens a model, with a configuration from a given path.
        /// <para>The model will not be activated.</para>
        /// </summary>
        /// <param name="file">The file path.</param>
        /// <param name="readOnly">True to open the model in read only state.</param>
        /// <param name="visible">True to show the model to the user as they interact with the drawing, false to keep it hidden.</param>
        /// <param name="config">The configuration to use for the new file. Can be <c>null</c> to use the default
        /// configuration (may not always be available, some systems require an explicit config).</param>
        /// <returns>The newly created document object.</returns>
        IModel OpenModelFile(FileInfo file, bool readOnly, bool visible, string config);

        /// <summary>
        /// Gets the file extension for a given model type.
        /// </summary>
        /// <param name="modelType">The model type to get the extension for.</param>
        /// <returns>The file extension.</returns>
        string GetModelTypeExtension(ModelType modelType);

        /// <summary>
        /// Gets the used culture name (e.g. en-US).
        /// </summary>
        /// <returns>The <see cref="System.Globalization.CultureInfo"/> of the system.</returns>
        System.Globalization.CultureInfo GetCulture();
        #endregion
    }
}
