namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Lets the positional records of this assembly compile for .NET Framework 4.8.
    /// </summary>
    internal static class IsExternalInit { }
}
