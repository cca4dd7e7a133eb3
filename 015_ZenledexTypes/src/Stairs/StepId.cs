namespace Zenledex.Types.Stairs
{
    /// <summary>
    /// Identifies one catalogue step by region, standard, series and size.
    /// </summary>
    public record StepId(string Region, string Standard, string Series, string Size);
}
