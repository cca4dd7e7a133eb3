/*
 * Builds an IConnection from a name and an assembly's Guid.
 */
using System;

namespace Zenledex.Alu
{
    public interface IConnectionFactory
    {
        IConnection GetConnection(string name, Guid assemblyUid);
    }
}
