/*
 * Forwards XML elements to one loader held in a static field, so RegisterSketchSegmentLoader must
 * run before any Load.
 */
using System;
using System.Xml.Linq;

namespace Zenledex.FacadeLibrary.Geometry
{
    public static class SketchSegmentLoader
    {
        private static ISketchSegmentLoader sketchSegmentLoader;

        public static void RegisterSketchSegmentLoader(ISketchSegmentLoader sketchSegmentLoader)
        {
            // A later registration replaces the earlier one for all callers.
            SketchSegmentLoader.sketchSegmentLoader = sketchSegmentLoader;
        }

        public static ISketchSegment Load(XElement xElement)
        {
            if (sketchSegmentLoader == null)
            {
                throw new ArgumentNullException("sketchSegmentLoader");
            }

            return sketchSegmentLoader.Load(xElement);
        }

    }
}
