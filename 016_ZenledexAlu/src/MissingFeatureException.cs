using System;

namespace Zenledex.Alu
{
    /// <summary>
    /// This is thrown if a feature could not be found.
    /// </summary>
    public class MissingFeatureException : Exception
    {
        /// <summary>
        /// Gets the component's name.
        /// </summary>
        public string ComponentName
        {
            get;
        }

        /// <summary>
        /// Gets the feature's name.
        /// </summary>
        public string FeatureName
        {
            get;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MissingFeatureException"/> class.
        /// </summary>
        /// <param name="componentName">The component's name.</param>
        /// <param name="featureName">The feature's name.</param>
        public MissingFeatureException(string componentName, string featureName)
            : base(InternalStrings.MissingFeature)
        {
            // Either name may be null. GetDetailString then leaves out the missing part.
            ComponentName = componentName;
            FeatureName = featureName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MissingFeatureException"/> class.
        /// </summary>
        /// <param name="componentName">The component's name.</param>
        public MissingFeatureException(string componentName)
            : this(componentName, null)
        {
        }

        /// <summary>
        /// Gets the detail string.
        /// </summary>
        /// <returns>The component and feature names, or an empty string.</returns>
        private string GetDetailString()
        {
            // A feature name is shown only together with a component name. The leading space
            // separates the detail from the message in ToString.
            if (ComponentName != null)
            {
                if (FeatureName == null)
                    return $" {ComponentName}";

                return $" {ComponentName}: {FeatureName}";
            }

            // With no component name there is no detail, even if a feature name is set.
            return string.Empty;
        }

        /// <summary>
        /// Returns a <see cref="T:System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> that represents this instance.
        /// </returns>
        public override string ToString() =>
            $"{typeof(MissingFeatureException)}: {InternalStrings.MissingFeature}{GetDetailString()}\n{StackTrace}";
    }
}
