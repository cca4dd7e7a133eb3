using Zenledex.Core;
using Zenledex.Core.Numerics;
using Zenledex.Core.Sw;
using Zenledex.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Types.Equivalence.Sw
{
	/// <summary>
	/// Class implementing the IEqRelation interface for SOLIDWORKS part documents. This class compares two SOLIDWORKS parts for geometric equality by checking if the solid bodies
	/// defined in them are equal to each other irrespectively of their attributes.
	/// </summary>
	public class SwPartGeoEq : IEqRelation<PartDoc>
	{
		/// <summary>
		/// Method checking if two SOLIDWORKS solid bodies have a same volume.
		/// </summary>
		/// <param name="body1">The first body.</param>
		/// <param name="body2">The second body.</param>
		/// <returns>True, if the bodies have the same volume, false otherwise.</returns>
		private static bool AreCoincidentBodiesEqual(TmpBody body1, TmpBody body2)
		{
			// Two bodies are equal when neither cut leaves any remaining body, meaning each lies
			// fully inside the other.
			return body1.Cut(body2).Length == 0 && body2.Cut(body1).Length == 0;
		}

		/// <summary>
		/// Method checking if two SOLIDWORKS solid bodies have a same volume if transformed into the same frame. An attempt to match the bodies through a transformation is made and the bodies are
		/// checked for coincidence in their transformed locations only if the match succeeds.
		/// </summary>
		/// <param name="body1">The first body.</param>
		/// <param name="body2">The second body.</param>
		/// <returns>True, if the bodies have the same volume after the transformation, false otherwise.</returns>
		private static bool AreTransformedBodiesEqual(TmpBody body1, TmpBody body2)
		{
			// A null result means no transformation bringing the bodies into coincidence was
			// found, so the bodies count as different.
			Matrix? transform1 = body1.GetCoincidenceTransform(body2);

			if (transform1 != null)
			{
				// The transformation is applied to a copy so that body2 stays in place for later
				// comparisons with other bodies.
				TmpBody body2C = body2.GetCopy();

				body2C.ApplyTransformation(transform1.Value);

				return AreCoincidentBodiesEqual(body1, body2C);
			}

			return false;
		}

		/// <summary>
		/// Method checking if two SOLIDWORKS solid bodies have the same geometry. This method compares two solid bodies in the following ways in the following order;
		/// 
		/// 1. By checking if they share the same volume in the same place (not transformed).
		/// 2. By checking if they share the same volume after one of them is transformed onto the other.
		/// </summary>
		/// <param name="body1">The first body.</param>
		/// <param name="body2">The second body.</param>
		/// <returns>True, if the bodies are considered equal irrespectively of their attributes, false otherwise.</returns>
		private static bool AreBodiesEqual(TmpBody body1, TmpBody body2)
		{
			// The untransformed check runs first; the transformed check is only tried when it
			// fails.
			return AreCoincidentBodiesEqual(body1, body2) || AreTransformedBodiesEqual(body1, body2);
		}

		/// <summary>
		/// Procedure returning solid bodies defined in a SOLIDWORKS part.
		/// </summary>
		/// <param name="part">The SOLIDWORKS part.</param>
		/// <returns>The main solid bodies defined in the part. All solid bodies are returned as SOLIDWORKS temporary objects.</returns>
		private static IEnumerable<TmpBody> GetBodies(PartDoc part)
		{
			// Copies are taken so that cutting and transforming never change the bodies stored in
			// the part.
			return part.GetSolidBodies().Select(b => (Body)b).Select(b => b.GetCopy());
		}

		/// <summary>
		/// Method checking if two SOLIDWORKS parts are geometrically equal to each other irrespectively of their attributes. The method accepts only parts as its parameters. The method compares two
		/// parts by checking if the solid bodies defined in them are geometrically the same irrespectively of their attributes.
		/// </summary>
		/// <param name="element1">The first part.</param>
		/// <param name="element2">The second part.</param>
		/// <returns>True, if the parts are geometrically equal, false otherwise.</returns>
		/// <exception cref="ArgumentNullException">Thrown, when one of the arguments is null.</exception>
		public bool AreElementsEqual(PartDoc element1, PartDoc element2)
		{
			if (element1 == null)
			{
				throw new ArgumentNullException(nameof(element1));
			}

			if (element2 == null)
			{
				throw new ArgumentNullException(nameof(element2));
			}

			// The same document is equal to itself, so no bodies need to be copied or compared.
			if (element1.Equals(element2))
			{
				return true;
			}

			TmpBody[] bodies1 = GetBodies(element1).ToArray();
			List<TmpBody> bodies2 = GetBodies(element2).ToList();

			// Differing body counts rule out a one-to-one match. Two parts with no solid bodies at
			// all count as equal.
			if (bodies1.Length != bodies2.Count)
			{
				return false;
			}

			foreach (TmpBody body1 in bodies1)
			{
				bool equalBodyFound = false;

				// Matching is greedy: each body takes the first equal body it finds, and that
				// choice is never undone.
				for (int i = 0; i != bodies2.Count; i++)
				{
					if (AreBodiesEqual(body1, bodies2[i]))
					{
						equalBodyFound = true;
						// A matched body is removed so that it cannot be paired a second time.
						bodies2.RemoveAt(i);
						break;
					}
				}

				if (!equalBodyFound)
				{
					return false;
				}
			}

			return true;
		}
	}
}
