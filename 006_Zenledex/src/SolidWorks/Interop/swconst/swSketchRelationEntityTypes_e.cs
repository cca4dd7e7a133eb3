/*
 * Classifies an entity taking part in a sketch relation as a code from 0 to 14, where 0 stands for
 * an unknown type.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
	[Guid("CED12BB7-8621-4936-89E5-954D59DEB741")]
	[TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swSketchRelationEntityTypes_e")]
	public enum swSketchRelationEntityTypes_e
	{
		swSketchRelationEntityType_Unknown = 0,
		swSketchRelationEntityType_SubSketch,
		swSketchRelationEntityType_Point,
		swSketchRelationEntityType_Line,
		swSketchRelationEntityType_Arc,
		swSketchRelationEntityType_Ellipse,
		swSketchRelationEntityType_Parabola,
		swSketchRelationEntityType_Spline,
		swSketchRelationEntityType_Hatch,
		swSketchRelationEntityType_Text,
		swSketchRelationEntityType_Plane,
		swSketchRelationEntityType_Cylinder,
		swSketchRelationEntityType_Sphere,
		swSketchRelationEntityType_Surface,
		swSketchRelationEntityType_Dimension
	}
}
