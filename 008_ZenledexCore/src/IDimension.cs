namespace Zenledex.Core {
    /// <summary>
    /// Describes an editable dimension in a model or draft.
    /// </summary>
    public interface IDimension {
        /// <summary>
        /// Gets the current name of the dimension.
        /// </summary>
        /// <returns>The current name.</returns>
        string GetName();

        /// <summary>
        /// Gets the current value of the model.
        /// </summary>
        /// <returns>The current value.</returns>
        double GetValue();

        /// <summary>
        /// Sets the value of the dimension.
        /// </summary>
        /// <param name="value">The new dimension value.</param>
        void SetValue(double value);
    }
}
