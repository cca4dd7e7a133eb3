/*
 * Result codes of a feature operation: success or one of two failures.
 */
namespace Zenledex.Core.Wrapper.Entities
{
    public enum FeatureErrorCode { Success, OperationFailed, IncompatibleType }
}
