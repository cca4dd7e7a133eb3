namespace Zenledex.Core.Wrapper.Entities
{
    /// <summary>
    /// What an edge evaluation returns: the position only, or the derivative as well.
    /// </summary>
    public enum EdgeEvalType { Position, Derivative }
}
