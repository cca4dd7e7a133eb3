/*
 * Stores a saved part: its id, its file, and a bounding box given by two corners.
 */
using System;
using System.IO;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu
{
    public class PartData
    {
        public (Point Left, Point Right) Box { get; }
        public FileInfo File { get; }

        public Guid Uid { get; }

        public PartData(Guid uid, FileInfo file, (Point, Point) box)
        {
            // Corners closer than 1e-06 are rejected, so the box always has a nonzero diagonal. A
            // box made of two equal points throws.
            if (box.Item2.Subtract(box.Item1).Length() < 1e-06)
            {
                throw new ArgumentException("The box corners overlap.", nameof(box));
            }

            Box = box;
            File = file ?? throw new ArgumentNullException(nameof(file));
            Uid = uid;
        }
    }
}
