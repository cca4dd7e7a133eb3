using System;
using System.Collections.Generic;
using Zenledex.AluBom;
using Zenledex.Alu;
using Zenledex.Core;
using Zenledex.Core.ModelObjects;

namespace Zenledex.Types.Equivalence.Sw
{
	/// <summary>
	/// Class containing methods that can be used to detect beams and parts in an ALU-assembly model.
	/// </summary>
	public class SwAluAssemblyEqDetection : IAluEqDetection
	{
		/// <summary>
		/// Private method grouping a sequence of objects into equality classes.
		/// </summary>
		/// <typeparam name="T">The type of the objects that should be grouped.</typeparam>
		/// <param name="elements">The objects that should be grouped into equality classes.</param>
		/// <param name="eqRelation">The object that should check objects of the type T for equality.</param>
		/// <param name="indexPrefix">The prefix that should be used to index the classes.</param>
		/// <returns>A list containing the classes of objects for which the equality check succeeds.</returns>
		private List<IEqClass<T>> GetClasses<T>(IEnumerable<T> elements, IEqRelation<T> eqRelation, string indexPrefix)
		{
			List<IEqClass<T>> classes = new List<IEqClass<T>>();
			int counter = 0;

			foreach (T element in elements)
			{
				bool isElementAdded = false;

				// An element joins the first class that accepts it, so the grouping depends on
				// input order when the relation is not transitive.
				foreach (IEqClass<T> equalityClass in classes)
				{
					// TryAdd is assumed to test the element against the class with the relation
					// given when the class was made.
					if (equalityClass.TryAdd(element))
					{
						isElementAdded = true;
						break;
					}
				}

				if (!isElementAdded)
				{
					// Indices are consecutive per call, e.g. "AluBeams0", "AluBeams1"; the
					// invariant culture keeps the digits the same under any locale.
					classes.Add(new EqRelationClass<T>($"{indexPrefix}{counter.ToString(System.Globalization.CultureInfo.InvariantCulture)}", eqRelation, element));
					counter++;
				}
			}

			return classes;
		}

		/// <summary>
		/// Method returning beams found in an ALU-assembly, that are grouped into equality classes.
		/// </summary>
		/// <param name="assembly">The ALU-assembly.</param>
		/// <param name="database">The ALU-beam database.</param>
		/// <returns>The equality classes of detected beams.</returns>
		/// <exception cref="ArgumentNullException">Thrown, when one of the arguments is null.</exception>
		public IEnumerable<IEqClass<AluBeam>> GetEqBeams(IAssemblyModel assembly, IBeamDb database)
		{
			if (assembly == null)
			{
				throw new ArgumentNullException(nameof(assembly));
			}

			if (database == null)
			{
				throw new ArgumentNullException(nameof(database));
			}

			List<AluBeam> beams = new List<AluBeam>();

			// The true argument is passed to GetComponents, so nested components are scanned as
			// well.
			foreach (IComponent component in assembly.GetComponents(true))
			{
				// Only components carrying this attribute are treated as beams; all other
				// components are skipped.
				if (component.GetAttributeByName("KlAluBeam") != null)
				{
					beams.Add(new AluBeam(component, database));
				}
			}

			return GetClasses(beams, new SwAluBeamEq(), "AluBeams");
		}

		/// <summary>
		/// Method returning parts found in an ALU-assembly, that are grouped into equality classes.
		/// </summary>
		/// <param name="assembly">The ALU-assembly.</param>
		/// <returns>The equality classes of detected parts.</returns>
		/// <exception cref="ArgumentNullException">Thrown, when the argument is null.</exception>
		public IEnumerable<IEqClass<AluPart>> GetEqParts(IAssemblyModel assembly)
		{
			if (assembly == null)
			{
				throw new ArgumentNullException(nameof(assembly));
			}

			List<AluPart> parts = new List<AluPart>();

			foreach (IComponent component in assembly.GetComponents(true))
			{
				if (component.GetAttributeByName("KlStandardPart") != null)
				{
					// Components the AluPart constructor rejects with ArgumentException are left
					// out of the result without any error.
					try
					{
						parts.Add(new AluPart(component));
					}
					catch (ArgumentException) { }
				}
			}

			return GetClasses(parts, new AluPartEq(), "AluParts");
		}
	}
}
