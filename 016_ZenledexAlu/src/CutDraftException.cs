using System;

namespace Zenledex.Alu
{
    /// <summary>
    /// An extrude cut that cannot be taken into a joint; Errors says why.
    /// </summary>
    public class CutDraftException : Exception
    {
        public ExtrudeCutDraftErrors Errors { get; }

        public CutDraftException(ExtrudeCutDraftErrors errors) : base(InternalStrings.ExtrudedCutNotUsableForConnection)
        {
            Errors = errors;
        }

        /// <summary>
        /// The text shown to the user: the general message and the reasons.
        /// </summary>
        public string GetUserMessage() => $"{Message} ({Errors})";
    }
}
