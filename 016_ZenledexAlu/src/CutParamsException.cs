/*
 * An exception that carries a BeamCutError code, so callers can tell why a cut was refused.
 */
using System;

namespace Zenledex.Alu
{
    public class CutParamsException : Exception
    {
        public BeamCutError Error { get; }

        public CutParamsException(BeamCutError error) : base("This cut impossible.")
        {
            Error = error;
        }
    }
}
