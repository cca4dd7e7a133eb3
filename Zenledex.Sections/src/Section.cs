using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Numerics;

namespace Zenledex.Sections
{
    /// <summary>
    /// A profile cross-section: one or more closed contours (outer and inner loops).
    /// </summary>
    public class Section
    {
        public Section(IEnumerable<Contour> contours)
        {
            if (contours == null) throw new ArgumentNullException(nameof(contours));
            Contours = contours.ToArray();
        }

        public IReadOnlyList<Contour> Contours { get; }

        public Section Transform(Matrix matrix) => new Section(Contours.Select(c => c.Transform(matrix)));
    }
}
