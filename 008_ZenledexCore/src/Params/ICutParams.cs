/*
 * Read-only settings that IModel.AddExtrudeCut takes to build an extrude cut. Most settings come
 * in pairs suffixed 1 and 2, one per direction: end condition, depth, draft angle with its outward
 * flag, offset flip and surface translation. Start and StartOffset set where the cut begins.
 */
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using System.Collections.Generic;

namespace Zenledex.Core.Params
{
    /// <summary>
    /// Needed for adding an extrude-cut
    /// </summary>
    public interface ICutParams
    {
        bool AutoSelect { get; }
        bool AutoSelectAssembly { get; }
        /// <summary>
        /// Nullable, so a missing draft angle can be told apart from a zero angle.
        /// </summary>
        double? DraftAngle1 { get; }
        bool DraftAngle1Outward { get; }
        double? DraftAngle2 { get; }
        bool DraftAngle2Outward { get; }
        ExtrudeEnd EndCondition1 { get; }
        ExtrudeEnd EndCondition2 { get; }
        double ExtrusionDepth1 { get; }
        double ExtrusionDepth2 { get; }
        bool FlipCut { get; }
        bool FlipDirection { get; }
        bool FlipOffset1 { get; }
        bool FlipOffset2 { get; }
        bool FlipStartOffset { get; }
        bool OnlyAffectAssemblySelections { get; }
        bool OnlyAffectSelections { get; }
        bool PropagateAssembly { get; }
        /// <summary>
        /// Maps each selected object to an int; being a dictionary, it holds each object at most
        /// once.
        /// </summary>
        IReadOnlyDictionary<IModelObject, int> Selections { get; }
        bool SheetMetalNormal { get; }
        bool SheetMetalOptimize { get; }
        bool SingleEnded { get; }
        ExtrudeStart Start { get; }
        double StartOffset { get; }
        bool TranslateSurface1 { get; }
        bool TranslateSurface2 { get; }
    }
}
