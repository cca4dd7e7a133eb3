/*
 * A connection refreshes itself through Update, which returns a ConnectionStatus. It can be
 * deleted or highlighted in a color, and it reports its name, priority, type and end-cut beams.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zenledex.Alu
{
    public interface IConnection : IEquatable<IConnection>
    {
        ConnectionStatus Update();
        void Delete();
        void Highlight(Color color);
        void RemoveHighlight();
        string GetName();
        int GetPriority();
        IEnumerable<AluBeam> GetEndCutBeams();
        string GetConnectionType();
    }
}
