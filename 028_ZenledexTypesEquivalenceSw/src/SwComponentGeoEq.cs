using Zenledex.Core;
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Sw;
using Zenledex.Types;
using Zenledex.Types.Equivalence.Sw;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Types.Equivalence.Sw
{
	/// <summary>
	/// Class implementing the IEqRelation interface for SOLIDWORKS components. When used to compare components this class compares the geometry of the two components
	/// irrespectively of their other attributes. When used on other model-types (other than parts), the class will try to compare models by checking if its child-components are equal to each other
	/// instead.
	/// </summary>
	public class SwComponentGeoEq : IEqRelation<Component>
	{
		/// <summary>
		/// Method returning direct children of a SOLIDWORKS component. The children are returned as tuples with their second item being the transform of the child component in the parent's
		/// frame.
		/// </summary>
		/// <param name="component">The parent component.</param>
		/// <returns>The child components and their transforms in the parent's frame.</returns>
		private static IEnumerable<(Component, Matrix)> GetChildren(Component component)
		{
			// The false argument to GetChildComponents returns direct children only; deeper levels
			// are handled by the recursion in AreElementsEqual.
			return component.GetChildComponents(false).Select(c => (Component)c).Select(c => (c, c.GetTransform()));
		}

		/// <summary>
		/// Method comparing two SOLIDWORKS components for geometric equality. This method compares 2 models that the components correspond to in one of the four following ways in the following
		/// order, going from next, until one of them succeeds:
		/// 
		/// 1. The models are equal, in which case the method returns true.
		/// 2. The models are not of the same type (part/assembly), in which case the method returns false.
		/// 3. The models are parts, in which case they are compared using the SwPartGeoEq class.
		/// 4. The models are assemblies, in which case the method checks if the assemblies have the same number of child-components and attempts to match them together. If all child-components are
		/// matched together in a way that they are equal to each other, the method returns true, otherwise it returns false. This method checks only direct children of the assembly and its
		/// transform in the parent's frame.
		/// </summary>
		/// <param name="element1">The first component.</param>
		/// <param name="element2">The second component.</param>
		/// <returns>True, if the components are equal, false otherwise.</returns>
		/// <exception cref="ArgumentNullException">Thrown, when one of the arguments is null.</exception>
		public bool AreElementsEqual(Component element1, Component element2)
		{
			if (element1 == null)
			{
				throw new ArgumentNullException(nameof(element1));
			}

			if (element2 == null)
			{
				throw new ArgumentNullException(nameof(element2));
			}

			ModelDoc doc1 = (ModelDoc)element1.GetModel();
			ModelDoc doc2 = (ModelDoc)element2.GetModel();

			// Two components of the same document are equal without any geometric work.
			if (doc1.Equals(doc2))
			{
				return true;
			}

			ModelType modelType1 = doc1.GetModelType();
			ModelType modelType2 = doc2.GetModelType();

			// A part never matches an assembly, even when their geometry would coincide.
			if (modelType1 != modelType2)
			{
				return false;
			}

			if (modelType1 == ModelType.Part)
			{
				SwPartGeoEq eqRelation = new SwPartGeoEq();

				return eqRelation.AreElementsEqual((PartDoc)doc1, (PartDoc)doc2);
			}
			else
			{
				(Component comp, Matrix transform)[] transformComps1 = GetChildren(element1).ToArray();
				// The second children list is a List so that matched entries can be removed,
				// keeping each child usable for one match only.
				List<(Component comp, Matrix transform)> transformComps2 = GetChildren(element2).ToList();

				// Differing child counts can never match one to one, so the comparison stops
				// early.
				if (transformComps1.Length != transformComps2.Count)
				{
					return false;
				}

				foreach ((Component comp, Matrix transform) transformComp1 in transformComps1)
				{
					bool equalComponentFound = false;

					for (int i = 0; i != transformComps2.Count; i++)
					{
						Matrix transComp1 = transformComp1.transform;

						Matrix transComp2 = transformComps2[i].transform;

						// The cheap transform check runs first and the recursive geometric
						// comparison only when it passes. Child placement must agree, within the
						// tolerance of EqualsRoughly, for the children to match.
						if (CoreMath.EqualsRoughly(transComp1, transComp2) && this.AreElementsEqual(transformComp1.comp, transformComps2[i].comp))
						{
							equalComponentFound = true;
							// Removing the match stops two children of the first component from
							// pairing with one child of the second.
							transformComps2.RemoveAt(i);
							break;
						}
					}

					if (!equalComponentFound)
					{
						return false;
					}
				}

				return true;
			}
		}
	}
}
