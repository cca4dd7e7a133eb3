/*
 * Models where one beam axis, a slot or a channel, ends against another, and turns that meeting
 * into drafts of joints and blind cuts. An ITIntersection builds TSituation values, each holding a
 * local frame at the meeting point, an angle and a key. TJointBlindCutDrafts sorts each extrude
 * cut to the end or cross beam using the frame of MainSituation, and TJointDraft turns those cuts
 * and its parts into string-keyed dictionaries. The foot classes do the same for a single beam of
 * a FootSituation. AluConnectionFactory rebuilds connections from named assembly attributes, and
 * ButtCutData trims one beam end and writes such an attribute.
 */
using Zenledex.Core;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Alu
{
	/// <summary>
	/// Pairs an end axis with a cross axis, and keeps the local frame, the angle between them and a
	/// key naming the variant; the slot flags come only from which constructor overload was chosen.
	/// </summary>
	public class TSituation
	{
		private readonly Axis endAxis;
		private readonly Axis crossAxis;
		public Matrix Coords { get; }
		public string Key { get; }
		/// <summary>
		/// Both component properties read through the stored axis and its beam on each access
		/// rather than caching the component.
		/// </summary>
		public IComponent EndBeamComponent { get { return endAxis.Beam.Component; } }
		public IComponent CrossBeamComponent { get { return crossAxis.Beam.Component; } }
		public double Angle { get; }
		public bool EndAxisIsSlot { get; }
		public bool CrossAxisIsSlot { get; }
		/// <summary>
		/// The four overloads differ only in whether Slot or Channel is passed, which fixes
		/// EndAxisIsSlot and CrossAxisIsSlot without any runtime type test.
		/// </summary>
		internal TSituation(Channel endChannel, Channel crossChannel, string key, Matrix coords, double angle)
			: this(endChannel, crossChannel, false, false, key, coords, angle)
		{ }
		internal TSituation(Channel endChannel, Slot crossSlot, string key, Matrix coords, double angle)
			: this(endChannel, crossSlot, false, true, key, coords, angle)
		{ }
		internal TSituation(Slot endSlot, Channel crossChannel, string key, Matrix coords, double angle)
			: this(endSlot, crossChannel, true, false, key, coords, angle)
		{ }
		internal TSituation(Slot endSlot, Slot crossSlot, string key, Matrix coords, double angle)
			: this(endSlot, crossSlot, true, true, key, coords, angle)
		{ }
		private TSituation(Axis endAxis, Axis crossAxis, bool endAxisIsSlot, bool crossAxisIsSlot, string key, Matrix coords, double angle)
		{
			this.endAxis = endAxis;
			this.crossAxis = crossAxis;
			this.EndAxisIsSlot = endAxisIsSlot;
			this.CrossAxisIsSlot = crossAxisIsSlot;
			this.Key = key;
			this.Coords = coords;
			this.Angle = angle;
		}
		public string EndAxisIndex()
		{
			return endAxis.GetIndex();
		}
		public string CrossAxisIndex()
		{
			return crossAxis.GetIndex();
		}
		/// <summary>
		/// Both beam ids are looked up through the beam's template on every call.
		/// </summary>
		public AluBeamId CrossBeamId()
		{
			return crossAxis.Beam.GetTemplate().Id;
		}
		public AluBeamId EndBeamId()
		{
			return endAxis.Beam.GetTemplate().Id;
		}
	}

	/// <summary>
	/// An end slot meeting a cross channel at a known point; it yields two situations that differ
	/// in which way the end beam runs.
	/// </summary>
	internal class SlotChannelTIntersection : ITIntersection
	{
		private readonly Slot endSlot;
		private readonly Channel crossChannel;
		private readonly Point intersection;

		internal SlotChannelTIntersection(Slot endSlot, Channel crossChannel, Point intersection)
		{
			this.endSlot = endSlot;
			this.crossChannel = crossChannel;
			this.intersection = intersection;
		}

		/// <summary>
		/// Builds a frame at the intersection with x along endDir, y along the end slot and z as
		/// their cross product, then measures the angle from endDir to the cross direction turned
		/// toward the slot side. Example: endDir (1,0,0), endSlotDir (0,1,0) gives z (0,0,1);
		/// crossDir (0,-1,0) has dot -1 with the slot direction, so it flips to (0,1,0), the cosine
		/// is 0 and the angle is π/2.
		/// </summary>
		private TSituation Situation(Vector endDir, Vector endSlotDir, Vector crossDir, string key)
		{
			// Build the coordinate system's x-axis (coinciding with the end beam's axis)
			// and y-axis (the end slot's direction)
			Vector coordsX = endDir;
			Vector coordsY = endSlotDir;
			Vector coordsZ = coordsX.Cross(coordsY); // ensure right-handedness
			Matrix coords = new Matrix(coordsX, coordsY, coordsZ, intersection);
			// Use either crossDir or its reverse so that it points towards the same side as endSlotDir
			Vector crossSlotDir = (crossDir.Dot(endSlotDir) < 0) ? crossDir.Scale(-1) : crossDir;
			// now determine the angle between the two directions
			double cos = endDir.Dot(crossSlotDir);
			// Rounding can push a dot product of unit vectors a little past ±1, and Math.Acos
			// returns NaN outside [-1,1], so the value is clamped first.
			double clampedcos = Math.Min(1, Math.Max(-1, cos));
			double angle = Math.Acos(clampedcos);
			return new TSituation(endSlot, crossChannel, key, coords, angle);
		}

		public IEnumerable<TSituation> AllSituations()
		{
			Vector endDir = endSlot.GetLine().Direction;
			Vector endSlotDir = endSlot.Direction;
			Vector crossDir = crossChannel.GetLine().Direction;
			// SC-B reverses endDir only; crossSlotDir depends on endSlotDir alone and stays the
			// same, so the cosine changes sign and the angle becomes π minus the SC-A angle (60°
			// becomes 120°), while x and z flip.
			return new TSituation[] { Situation(endDir, endSlotDir, crossDir, "SC-A"), Situation(endDir.Scale(-1), endSlotDir, crossDir, "SC-B") }; ;
		}

		public TSituation MainSituation()
		{
			Vector endDir = endSlot.GetLine().Direction;
			Vector endSlotDir = endSlot.Direction;
			Vector crossDir = crossChannel.GetLine().Direction;
			// Recomputes the same SC-A situation that AllSituations returns first; the cut drafts
			// and TJointDraft rely on this frame.
			return Situation(endDir, endSlotDir, crossDir, "SC-A");
		}

		public Axis EndAxis()
		{
			return endSlot;
		}

		public Axis CrossAxis()
		{
			return crossChannel;
		}
	}


	/// <summary>
	/// Two slots meeting; only one situation, keyed SS-A, is produced.
	/// </summary>
	internal class SlotSlotTIntersection : ITIntersection
	{
		private readonly Slot endSlot;
		private readonly Slot crossSlot;
		private readonly Point intersection;

		internal SlotSlotTIntersection(Slot endSlot, Slot crossSlot, Point intersection)
		{
			this.endSlot = endSlot;
			this.crossSlot = crossSlot;
			this.intersection = intersection;
		}

		public IEnumerable<TSituation> AllSituations()
		{
			return new TSituation[] { MainSituation() };
		}

		public TSituation MainSituation()
		{
			// Build the coordinate system's x-axis along the cross slot's direction
			Vector coordsX = crossSlot.Direction;
			// With x the cross slot direction, y = x × end and z = y × x is the part of the end
			// direction at right angles to x. Example: cross (1,0,0), end (0,1,0) gives y (0,0,1)
			// and z (0,1,0); parallel slots make both vectors zero.
			Vector coordsY = coordsX.Cross(endSlot.Direction);
			Vector coordsZ = coordsY.Cross(coordsX); // ensure right-handedness
			// The second and third axes are passed as z then y, so the frame's second axis lies in
			// the plane of the two slots, toward the end slot, and its third is their common
			// normal.
			Matrix coords = new Matrix(coordsX, coordsZ, coordsY, intersection);
			// now determine the angle between the two directions
			double cos = -endSlot.Direction.Dot(crossSlot.Direction);
			double clampedcos = Math.Min(1, Math.Max(-1, cos));
			double angle = Math.Acos(clampedcos);
			return new TSituation(endSlot, crossSlot, "SS-A", coords, angle);
		}

		public Axis EndAxis()
		{
			return endSlot;
		}

		public Axis CrossAxis()
		{
			return crossSlot;
		}
	}




	/// <summary>
	/// Gathers blind cuts for the single beam of a foot, keyed by the cut feature, with the data
	/// each cut yields in the foot's frame.
	/// </summary>
	public class FootBlindCutDrafts
	{
		private readonly FootSituation situation;
		private readonly Dictionary<IExtrudeCut, BlindCutData> cuts = new Dictionary<IExtrudeCut, BlindCutData>();

		public FootBlindCutDrafts(FootSituation situation)
		{
			this.situation = situation ?? throw new ArgumentNullException(nameof(situation));
		}

		public void AddCut(IExtrudeCut cut)
		{
			if (cut is null) { throw new ArgumentNullException(nameof(cut)); }
			// Only the foot's beam component is offered as a target, and the check below rejects a
			// draft that resolves to any other component.
			BlindCutDraft draft = new BlindCutDraft(cut, new IComponent[] { situation.BeamComponent }, situation.Coords);
			// check which situation component matches with the Cut Draft component
			if (!draft.Component().Equals(situation.BeamComponent))
			{
				throw new CutDraftException(ExtrudeCutDraftErrors.AffectedComponentUninvolved);
			}
			// Dictionary.Add throws ArgumentException when the same cut is added twice.
			cuts.Add(cut, draft.Data());
		}

		public void RemoveCut(IExtrudeCut cut)
		{
			if (cut is null) { throw new ArgumentNullException(nameof(cut)); }
			// Removing a cut that was never added does nothing.
			cuts.Remove(cut);
		}

		internal IList<BlindCutData> Cuts()
		{
			// Returns a new list on each call, in the dictionary's enumeration order; FootDraft
			// numbers the cuts by this order.
			return cuts.Values.ToList();
		}

		public IEnumerable<IExtrudeCut> CutFeatures()
		{
			// Returns the dictionary's live key collection, so later AddCut or RemoveCut calls
			// show through it.
			return cuts.Keys;
		}
	}




	/// <summary>
	/// Describes a foot joint as a name, parts placed in the foot frame, and numbered blind cuts.
	/// </summary>
	public class FootDraft : IJointDraft
	{
		private readonly FootSituation situation;
		private readonly IList<IComponent> partComponents;
		private readonly FootBlindCutDrafts blindCutDrafts;
		private readonly string name;

		public FootDraft(FootSituation situation, IList<IComponent> partComponents, FootBlindCutDrafts blindCutDrafts, string name)
		{
			this.situation = situation ?? throw new ArgumentNullException(nameof(situation));
			this.partComponents = partComponents ?? throw new ArgumentNullException(nameof(partComponents));
			// Null parts are rejected here so that Parts can call GetModel on every element.
			if (partComponents.Any(p => p is null)) { throw new ArgumentException("The collection contains NULL elements.", nameof(partComponents)); }
			this.blindCutDrafts = blindCutDrafts ?? throw new ArgumentNullException(nameof(blindCutDrafts));
			this.name = name ?? throw new ArgumentNullException(nameof(name));
		}

		public Dictionary<string, BlindCutData> BlindCuts()
		{
			Dictionary<string, BlindCutData> cuts = new Dictionary<string, BlindCutData>();
			IList<BlindCutData> addedCuts = blindCutDrafts.Cuts();
			// Keys are the invariant-culture indices "0", "1", …, rebuilt on each call, so a key
			// can point to a different cut after a RemoveCut.
			for (int i = 0; i != addedCuts.Count; i++)
			{
				string key = i.ToString(System.Globalization.CultureInfo.InvariantCulture);
				cuts[key] = addedCuts[i];
			}
			return cuts;
		}

		public string Name()
		{
			return name;
		}

		public Dictionary<string, JointPartDraft> Parts()
		{
			Dictionary<string, JointPartDraft> jointParts = new Dictionary<string, JointPartDraft>();
			for (int i = 0; i != partComponents.Count; i++)
			{
				PartDraft partDraft = new PartDraft(partComponents[i].GetModel());
				string key = i.ToString(System.Globalization.CultureInfo.InvariantCulture);
				// Every part gets the same foot frame, and its key is its index in partComponents.
				jointParts[key] = new JointPartDraft(partComponents[i], situation.Coords);
			}
			return jointParts;
		}

		public JointType Type()
		{
			return JointType.Foot;
		}
	}
















	/// <summary>
	/// Holds blind cuts for a T joint in two dictionaries, one per beam, depending on which beam
	/// each cut's draft resolves to.
	/// </summary>
	public class TJointBlindCutDrafts
	{
		private readonly ITIntersection intersection;
		private readonly Dictionary<IExtrudeCut, BlindCutData> endBeamCuts = new Dictionary<IExtrudeCut, BlindCutData>();
		private readonly Dictionary<IExtrudeCut, BlindCutData> crossBeamCuts = new Dictionary<IExtrudeCut, BlindCutData>();

		public TJointBlindCutDrafts(ITIntersection intersection)
		{
			this.intersection = intersection ?? throw new ArgumentNullException(nameof(intersection));
		}

		public void AddCut(IExtrudeCut cut)
		{
			if (cut is null) { throw new ArgumentNullException(nameof(cut)); }
			// Cuts are always drafted in the MainSituation frame, which for a slot meeting a
			// channel is SC-A, never SC-B.
			TSituation sit = intersection.MainSituation();
			IComponent[] affectedComponents = new IComponent[] { sit.EndBeamComponent, sit.CrossBeamComponent };
			BlindCutDraft draft = new BlindCutDraft(cut, affectedComponents, sit.Coords);
			// check which situation component matches with the Cut Draft component
			IComponent component = draft.Component();
			// The end beam is tested first, so a draft matching both components is filed under the
			// end beam.
			if (component.Equals(sit.EndBeamComponent))
			{
				endBeamCuts.Add(cut, draft.Data());
			}
			else if (component.Equals(sit.CrossBeamComponent))
			{
				crossBeamCuts.Add(cut, draft.Data());
			}
			else
			{
				throw new CutDraftException(ExtrudeCutDraftErrors.AffectedComponentUninvolved);
			}
		}

		public void RemoveCut(IExtrudeCut cut)
		{
			if (cut is null) { throw new ArgumentNullException(nameof(cut)); }
			// Removes from both maps, since the caller does not say which beam the cut was filed
			// under.
			endBeamCuts.Remove(cut);
			crossBeamCuts.Remove(cut);
		}

		public IEnumerable<IExtrudeCut> AllCutFeatures()
		{
			// End beam cuts come before cross beam cuts.
			return endBeamCuts.Keys.Concat(crossBeamCuts.Keys);
		}

		internal IList<BlindCutData> EndBeamCuts()
		{
			return endBeamCuts.Values.ToList();
		}

		internal IList<BlindCutData> CrossBeamCuts()
		{
			return crossBeamCuts.Values.ToList();
		}
	}









	/// <summary>
	/// Describes a T joint: a name, parts placed in the intersection's main frame, and blind cuts
	/// keyed by beam.
	/// </summary>
	public class TJointDraft : IJointDraft
	{
		private readonly ITIntersection intersection;
		private readonly IList<IComponent> parts;
		private readonly TJointBlindCutDrafts blindCuts;
		private readonly string name;

		public TJointDraft(ITIntersection intersection, IList<IComponent> parts, TJointBlindCutDrafts blindCuts, string name)
		{
			this.intersection = intersection ?? throw new ArgumentNullException(nameof(intersection));
			this.parts = parts ?? throw new ArgumentNullException(nameof(parts));
			if (parts.Any(p => p is null)) { throw new ArgumentException("The collection contains NULL elements.", nameof(parts)); }
			this.blindCuts = blindCuts ?? throw new ArgumentNullException(nameof(blindCuts));
			this.name = name ?? throw new ArgumentNullException(nameof(name));
		}

		public Dictionary<string, BlindCutData> BlindCuts()
		{
			Dictionary<string, BlindCutData> cuts = new Dictionary<string, BlindCutData>();
			int counter = 0;
			// Each beam's counter starts at 0, giving keys like EndBeam-0 and CrossBeam-0; the
			// prefixes keep the two sets of keys apart.
			foreach (BlindCutData addedCut in blindCuts.EndBeamCuts())
			{
				string key = $"EndBeam-{counter.ToString(System.Globalization.CultureInfo.InvariantCulture)}";
				cuts[key] = addedCut;
				counter++;
			}
			counter = 0;
			foreach (BlindCutData addedCut in blindCuts.CrossBeamCuts())
			{
				string key = $"CrossBeam-{counter.ToString(System.Globalization.CultureInfo.InvariantCulture)}";
				cuts[key] = addedCut;
				counter++;
			}
			return cuts;
		}

		public string Name()
		{
			return name;
		}

		public Dictionary<string, JointPartDraft> Parts()
		{
			// The situation is computed once per call and shared by all parts, so each part key,
			// its list index, maps to the same frame.
			TSituation situation = intersection.MainSituation();
			Dictionary<string, JointPartDraft> jointParts = new Dictionary<string, JointPartDraft>();
			for (int i = 0; i != parts.Count; i++)
			{
				PartDraft partDraft = new PartDraft(parts[i].GetModel());
				string key = i.ToString(System.Globalization.CultureInfo.InvariantCulture);
				jointParts[key] = new JointPartDraft(parts[i], situation.Coords);
			}
			return jointParts;
		}

		public TSituation Situation()
		{
			return intersection.MainSituation();
		}

		public JointType Type()
		{
			return JointType.TConnection;
		}
	}











	public class AluConnectionFactory : IConnectionFactory
	{
		private readonly AluAssembly assembly;
		private readonly IBeamDb beamDb;
		private readonly IJointDb connectionDb;

		public AluConnectionFactory(AluAssembly assembly, IBeamDb beamDb, IJointDb connectionDb)
		{
			this.assembly = assembly ?? throw new ArgumentNullException(nameof(assembly));
			this.beamDb = beamDb ?? throw new ArgumentNullException(nameof(beamDb));
			this.connectionDb = connectionDb ?? throw new ArgumentNullException(nameof(connectionDb));
		}

		/// <summary>
		/// Returns null when the uid matches no assembly (the ?. stops the attribute lookup), when
		/// no attribute has the name, or when the stored connection type is not one of the four
		/// handled here.
		/// </summary>
		public IConnection GetConnection(string name, Guid assemblyUid)
		{
			if (name is null) { throw new ArgumentNullException(nameof(name)); }
			AluAssembly contextAssembly = assembly.GetAssemblyByUid(assemblyUid);
			IAttribute attribute = contextAssembly?.AssemblyModel.GetAttributeByName(name);
			if (!(attribute is null))
			{
				ConnectionAttribute typedAttribute = new ConnectionAttribute(attribute, contextAssembly);
				string connectionType = typedAttribute.GetConnectionType();
				switch (connectionType)
				{
					case "TConnection":
						return new TConnection(typedAttribute, contextAssembly, connectionDb, beamDb);
					case "Foot":
						return new Foot(typedAttribute, contextAssembly, connectionDb, beamDb);
					// ButtCut and FaceCut are built without the joint database; only TConnection
					// and Foot receive it.
					case "ButtCut":
						return new ButtCut(typedAttribute, contextAssembly, beamDb);
					case "FaceCut":
						return new FaceCut(typedAttribute, contextAssembly, beamDb);
					default:
						return null;
				}
			}
			return null;
		}
	}







	/// <summary>
	/// Wraps a component with its part attribute, which is created from that component in the
	/// constructor.
	/// </summary>
	public class AluPart
	{
		private readonly AluPartAttribute attribute;

		public IComponent Component { get; }

		public AluPart(IComponent component)
		{
			this.Component = component ?? throw new ArgumentNullException(nameof(component));
			this.attribute = new AluPartAttribute(component);
		}
	}

	/// <summary>
	/// Holds what is needed to cut one end of a beam at a plane against a cross beam and record
	/// that as a ButtCut connection attribute.
	/// </summary>
	public class ButtCutData
	{
		private readonly AluBeam cutBeam;
		private readonly AluBeam crossBeam;
		private readonly BeamEnd beamEnd;
		private readonly Plane plane;

		public ButtCutData(AluBeam cutBeam, AluBeam crossBeam, BeamEnd beamEnd, Plane plane)
		{
			this.cutBeam = cutBeam ?? throw new ArgumentNullException(nameof(cutBeam));
			this.crossBeam = crossBeam ?? throw new ArgumentNullException(nameof(crossBeam));
			this.beamEnd = beamEnd;
			this.plane = plane;
			// Values outside the BeamEnd enum, and None, are rejected, so Create only has to
			// choose between Front and everything else.
			if (!Enum.IsDefined(typeof(BeamEnd), beamEnd) || beamEnd == BeamEnd.None)
			{
				throw new ArgumentOutOfRangeException(nameof(beamEnd));
			}
		}

		public void Create()
		{
			// The beam component's context must be an IAssemblyModel or the cast throws; the
			// assembly is activated before any change and closed with the returned context info at
			// the end.
			IAssemblyModel assemblyModel = (IAssemblyModel)cutBeam.Component.GetContext();
			AluAssembly assembly = new AluAssembly(assemblyModel);
			ModelContextInfo contextInfo = assembly.Activate();
			// Any end other than Front is cut with SetBack.
			if (beamEnd == BeamEnd.Front)
			{
				cutBeam.SetFront(plane);
			}
			else
			{
				cutBeam.SetBack(plane);
			}
			ConnectionAttribute att = new ConnectionAttribute("ButtCut", assembly);
			att.SetComponent("CutBeam", cutBeam.Component);
			att.SetComponent("CrossBeam", crossBeam.Component);
			att.SetDataEntry("BeamEnd", beamEnd.ToString());
			// Positions are read after the plane has been set, so the attribute stores the beam as
			// cut.
			att.SetDataEntry("CutBeamPosition", cutBeam.GetPosition().ToAttributeString());
			att.SetDataEntry("CrossBeamPosition", crossBeam.GetPosition().ToAttributeString());
			att.Write();
			// Rebuilds after the attribute is written and before the assembly is closed.
			assemblyModel.QuickRebuild();
			assembly.Close(contextInfo);
		}
	}
}
