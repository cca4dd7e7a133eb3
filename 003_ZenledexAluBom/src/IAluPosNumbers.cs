/*
 * Maps each position number to its equivalence class, separately for beams and for parts. The beam
 * lookup requires a beam database.
 */
using System.Collections.Generic;
using Zenledex.Alu;
using Zenledex.Types.Equivalence;

namespace Zenledex.AluBom
{
    public interface IAluPosNumbers
    {
        Dictionary<uint, IEqClass<AluBeam>> GetBeamPositions(IBeamDb database);
        Dictionary<uint, IEqClass<AluPart>> GetPartPositions();
    }
}
