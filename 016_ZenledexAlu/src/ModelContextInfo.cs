/*
 * Records a required target model, a possibly null active model and whether the target was already
 * active; a null target throws ArgumentNullException.
 */
using System;
using Zenledex.Core;

namespace Zenledex.Alu {
    internal class ModelContextInfo {
        internal IModel ActiveModel { get; }
        internal IModel TargetModel { get; }
        internal bool TargetWasActive { get; }
        internal ModelContextInfo(IModel targetModel, IModel activeModel, bool targetWasActive) {
            TargetModel = targetModel ?? throw new ArgumentNullException(nameof(targetModel));
            ActiveModel = activeModel;
            TargetWasActive = targetWasActive;
        }
    }
}
