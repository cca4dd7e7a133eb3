/*
 * Read-only settings that IModel.AddRevolveCut takes: angles, direction reversal, RevolveType and
 * selection scope. Angle2 sits beside Angle as a second angle. Selections maps each object to an
 * int, the same shape as in ICutParams.
 */
using System.Collections.Generic;
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;

namespace Zenledex.Core.Params
{
    public interface IRevolveCutParams
    {
        bool AutoSelect { get; }
        bool AutoSelectAssembly { get; }
        double Angle { get; }
        bool ReverseDir { get; }
        RevolveType RevolveType { get; }
        double Angle2 { get; }
        bool OnlyAffectAssemblySelections { get; }
        bool OnlyAffectSelections { get; }
        bool PropagateAssembly { get; }
        IReadOnlyDictionary<IModelObject, int> Selections { get; }
    }
}
