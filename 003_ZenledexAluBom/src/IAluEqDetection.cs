/*
 * Groups the beams and the parts of an assembly into equivalence classes. Beam grouping also takes
 * a beam database, while part grouping uses the assembly alone.
 */
using System.Collections.Generic;
using Zenledex.Alu;
using Zenledex.Core;
using Zenledex.Types.Equivalence;

namespace Zenledex.AluBom
{
    public interface IAluEqDetection
    {
        IEnumerable<IEqClass<AluBeam>> GetEqBeams(IAssemblyModel assembly, IBeamDb database);
        IEnumerable<IEqClass<AluPart>> GetEqParts(IAssemblyModel assembly);
    }
}
