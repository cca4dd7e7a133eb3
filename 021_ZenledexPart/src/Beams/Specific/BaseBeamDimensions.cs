/*
 * Base for profile dimension sets. It holds a name-to-value dimension map and user property
 * strings supplied by the caller, and each subclass chooses which keys give its width in X and
 * height in Y.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper;

namespace Zenledex.Part.Beams.Specific
{
	public abstract class BaseBeamDimensions : IBaseBeamDimensions
	{
		internal IReadOnlyDictionary<string, double> Dimensions { get; }
		internal IReadOnlyDictionary<string, string> UserProperties { get; }
		
		public IReadOnlyDictionary<string, double> AllDimension => Dimensions;

        /// <summary>
        /// Indexer access throws KeyNotFoundException if U is absent, whereas Mass falls back to 0
        /// when Masse is missing.
        /// </summary>
        public double CoatingArea => Dimensions["U"];
        
        public double Mass => Dimensions.ContainsKey("Masse") ? Dimensions["Masse"] : 0;

        public abstract double WidthInX { get; }

        public abstract double HeightInY { get; }
        
		protected BaseBeamDimensions(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties)
		{
			Dimensions = dimensions;
			UserProperties = userProperties;
		}

		/// <summary>
		/// Marked Conditional("DEBUG"), so calls are dropped from release builds; the body is empty
		/// in any build.
		/// </summary>
		[Conditional("DEBUG")]
		protected void CheckForRequiredDimensions(string[] keys)
		{
		}
	}
}
