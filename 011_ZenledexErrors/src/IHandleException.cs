/*
 * Common contract for every error sink in this library.
 */
using System;

namespace Zenledex.Errors
{
    public interface IHandleException
    {
        void Handle(Exception e);
    }
}
