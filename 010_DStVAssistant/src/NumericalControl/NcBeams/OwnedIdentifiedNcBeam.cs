/*
 * Extends an IdentifiedNcBeam, whose geometry and type are detected from a body, with a link to
 * the component that owns it. Custom properties, signatures and markings are then read from that
 * component rather than from the body. On construction, the detected dimensions are matched
 * against the profile database to obtain a catalog name and weight.
 */
using System.Collections.Generic;
using System.Linq;
using DStVAssistant.NumericalControl.Markings;
using DStVAssistant.NumericalControl.Signatures;
using DStVAssistant.ProfileDatabase;
using DStVAssistant.Settings;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Sketches;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.NumericalControl.DSTV.Document;
using Zenledex.NumericalControl.ProfileDetection;

namespace DStVAssistant.NumericalControl.NcBeams
{
	public class OwnedIdentifiedNcBeam : IdentifiedNcBeam, ICustomPropertyProvider
	{
		private Component owningComponent { get; }

		public OwnedIdentifiedNcBeam(IBody geometry, int resolution, Component owningComponent) : base(geometry, resolution)
		{
			this.owningComponent = owningComponent;

			// Runs after the base constructor has detected type and dimensions. Only when a
			// database exists and returns a match within the configured tolerance does the first
			// match override ProfileSize and WeightPerMeter. Otherwise the base class values stay
			// in place.
			if (ProfileDatabase.ProfileDatabase.Instance != null &&
			    ProfileDatabase.ProfileDatabase.Instance.TryGetMatchingProfiles(TypeAbbreviation, Height, Width, FlangeThickness,
				    WebThickness, out var matchingProfiles, DatabaseSettings.Instance.DatabaseSearchTolerance))
			{
				ProfileSize = matchingProfiles.First().Name;
				WeightPerMeter = matchingProfiles.First().WeightPerMeter;
			}
		}

		public string GetCustomProperty(string key)
		{
			return owningComponent.GetModelDoc().GetCustomPropertyManager("").GetStringPropertyOrEmpty(key);
		}
		
		/// <summary>
		/// Signature and marking sketches are looked up on the owning component, since the body
		/// alone carries no features.
		/// </summary>
		public override List<ISignatureElement> GetSignatures()
		{
			return owningComponent.GetFeatures().Select(feat => feat.GetAsSpecificFeature<Sketch>())
				.Where(sketch => sketch != null && SignatureSketch.Validate(sketch, out _, out _))
				.Select(sketch => new SignatureSketch(sketch) as ISignatureElement).ToList();
		}

		public override List<IMarkingElement> GetMarkings()
		{
			return owningComponent.GetFeatures().Select(feat => feat.GetAsSpecificFeature<Sketch>())
				.Where(sketch => sketch != null && MarkingSketch.Validate(sketch, out _, out _))
				.Select(sketch => new MarkingSketch(sketch) as IMarkingElement).ToList();
		}
	}
}
