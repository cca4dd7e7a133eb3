/*
 * Passes each exception to a list of handlers in turn, so several reporting paths can be supplied
 * as one IHandleException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Errors;

namespace Zenledex.AluFrame
{
    internal class CombinedErrorHandler : IHandleException
    {
        private readonly IEnumerable<IHandleException> handlers;

        internal CombinedErrorHandler(IEnumerable<IHandleException> handlers)
        {
            this.handlers = handlers ?? throw new ArgumentNullException(nameof(handlers));
            // Null entries are rejected here so that Handle never calls through a null handler.
            if (handlers.Any(h => h is null))
            {
                throw new ArgumentException(
                    "One of the collection elements is NULL.", nameof(handlers));
            }
        }

        public void Handle(Exception e)
        {
            // The collection is enumerated on every call. If a handler throws, the later handlers
            // are not called.
            foreach (IHandleException handler in handlers)
            {
                handler.Handle(e);
            }
        }
    }
}
