using System;
using Zenledex.Database.Excel;

namespace Zenledex.Database.StdParts
{
    /// <summary>
    /// Enum for the available domains.
    /// </summary>
    public enum StdPartDomain
    {
        /// <summary>
        /// Steps and Washers are the domains used by StepSource and WasherSource.
        /// </summary>
        Steps,
        Screws,
        Nuts,
        Washers
    }
}
