/*
 * Defines the codes for the kind of geometry a selection refers to, from vertex up to body. The
 * Guid and TypeIdentifier attributes let .NET treat this embedded interop enum as the same type
 * wherever it is declared.
 */
using System;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
	[Guid("6DC00DA3-9D1A-45BA-A9B2-5CC866467DED")]
	[TypeIdentifier("4687F359-55D0-4CD3-B6CF-2EB42C11F989", "SolidWorks.Interop.swconst.swSelectionReferenceTypes_e")]
	public enum swSelectionReferenceTypes_e
	{
		swReferenceTypeVertex = 1,
		/// <summary>
		/// Implicit values count on from Vertex = 1, so Edge is 2, Face 3 and Body 7.
		/// </summary>
		swReferenceTypeEdge,
		swReferenceTypeFace,
		swReferenceTypeRefSurface,
		swReferenceTypeRefPlan,
		swReferenceTypeSketchPoint,
		swReferenceTypeBody
	}
}
