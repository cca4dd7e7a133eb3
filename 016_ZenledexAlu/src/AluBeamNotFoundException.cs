using System;
using Zenledex.Core.ModelObjects;

namespace Zenledex.Alu
{
    /// <summary>
    /// Thrown if an Aluflex beam was not found.
    /// </summary>
    public class AluBeamNotFoundException : Exception
    {
        /// <summary>
        /// The beam id of the beam that wasn't found.
        /// </summary>
        public AluBeamId BeamId { get; }

        /// <summary>
        /// The id is not checked, so it may be null; ToString handles that case.
        /// </summary>
        internal AluBeamNotFoundException(AluBeamId beamId) :
            base(InternalStrings.AluBeamNotFound)
        {
            BeamId = beamId;
        }

        /// <summary>
        /// Returns an appropriate detail message.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A null id falls back to the plain message; otherwise the formatted message includes
            // the id's text.
            string extraString = BeamId == null
                ? InternalStrings.AluBeamNotFound
                : string.Format(InternalStrings.AluBeamNotFoundWithName,
                    BeamId.ToString());

            // Output is the type name, the message, and the stack trace on the following line.
            return string.Format("{0}: {1}\n{2}",
                typeof(AluBeamNotFoundException),
                extraString,
                StackTrace);
        }
    }
}
