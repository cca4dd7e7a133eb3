using System;

using Zenledex.Core;

namespace Zenledex.Core.Exceptions {
    /// <summary>
    /// Is thrown when a method operates on the wrong model than the one provided.
    /// </summary>
    public class ModelContextException : Exception {
        /// <summary>
        /// Gets the model which was incorrectly refered to. If null, the error is about the drawing itself or it is omitted.
        /// </summary>
        public string InactiveModel { get; }

        /// <summary>
        /// Gets the active model in the CAD if an error was raised. If null, the active model is no referal at all or it is omitted.
        /// </summary>
        public string ActiveModel { get; }

        /// <summary>
        /// Initializes a new instance of type <see cref="ModelContextException"/>.
        /// </summary>
        /// <param name="inactiveModel">The model which was incorrectly refered to. If null, the error is about the drawing itself or it is omitted.</param>
        /// <param name="activeModel">The active model in the CAD if an error was raised. If null, the active model is no referal at all or it is omitted.</param>
        public ModelContextException(string inactiveModel, string activeModel) : base(Strings.ModelNotActive) {
            // Message is always the short text. The names are only added to the output of
            // ToString, through GetMessage.
            InactiveModel = inactiveModel;
            ActiveModel = activeModel;
        }

        /// <summary>
        /// Creates the detail which matches the input values.
        /// </summary>
        /// <returns>The final detail string.</returns>
        private string GetMessage() {
            // Without an inactive model name, the active name is ignored as well, even when one is
            // set.
            if(InactiveModel == null)
                return Strings.ModelNotActive;
            else if(ActiveModel == null)
                return string.Format(Strings.ModelNotActiveWithName, InactiveModel);
            else
                return string.Format(Strings.ModelNotActiveWithBothNames, InactiveModel, ActiveModel);
        }

        /// <inheritdoc/>
        public override string ToString() {
            return $"{typeof(ModelContextException)}: {GetMessage()}\n{StackTrace}";
        }
    }
}
