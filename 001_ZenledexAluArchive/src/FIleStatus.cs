/*
 * Holds import result records made of a file path, a message and a success flag, with
 * TemplateStatus adding the beam id. Success is true only when no error message is supplied.
 */
using System;
using Zenledex.Alu;
using Zenledex.AluArchive.Resources;

namespace Zenledex.AluArchive
{
    public class TableStatus
    {
        public string File { get; }

        public string Message { get; }

        public bool Success { get; }

        public TableStatus(string file)
        {
            File = file ?? throw new ArgumentNullException(nameof(file));
            Success = true;
            Message = InternalStrings.FileNoErrors;
        }

        /// <summary>
        /// A null errorMessage is treated as success; a non-null one leaves Success at its default
        /// of false.
        /// </summary>
        public TableStatus(string file, string errorMessage)
        {
            File = file ?? throw new ArgumentNullException(nameof(file));

            if (errorMessage == null)
            {
                Success = true;
                Message = InternalStrings.FileNoErrors;
            }
            else
            {
                Message = errorMessage;
            }
        }
    }

    public class TemplateStatus : TableStatus
    {
        public AluBeamId BeamId { get; }

        public TemplateStatus(string file, AluBeamId beamId)
            : base(file)
        {
            // The base constructor runs first, so a null file is reported before a null beamId.
            BeamId = beamId ?? throw new ArgumentNullException(nameof(beamId));
        }

        public TemplateStatus(string file, AluBeamId beamId, string errorMessage)
            : base(file, errorMessage)
        {
            BeamId = beamId ?? throw new ArgumentNullException(nameof(beamId));
        }
    }
}
