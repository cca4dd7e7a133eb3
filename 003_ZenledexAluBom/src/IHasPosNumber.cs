namespace Zenledex.AluBom
{
    /// <summary>
    /// Access to an item's position number, where 0 counts as unset.
    /// </summary>
    public interface IHasPosNumber
    {
        /// <returns>
        /// Returns null if no pos number is set. Position number 0 means invalid.
        /// So it returns null in that case, too.
        /// </returns>
        uint? GetPosNumber();
        void SetPosNumber(uint posNumber);
    }
}
