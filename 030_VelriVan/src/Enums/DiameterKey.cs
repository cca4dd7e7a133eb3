namespace VelriVan.Enums
{
    /// <summary>
    /// Keys selecting one of three diameter values; members keep their declared order as values 0
    /// to 2.
    /// </summary>
    public enum DiameterKey
    {
        D1,
        D2,
        D3
    }
}
