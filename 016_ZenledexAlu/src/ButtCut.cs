/*
 * Keeps one beam's end trimmed against the cross section of another beam, driven by a persisted
 * connection attribute that names both components and stores the cut end and their last known
 * positions. Update reloads the components and does nothing when the end has no update mark and
 * both positions roughly match the stored ones. Otherwise it computes a cut plane, applies it to
 * the stored end, saves the current positions and rebuilds the assembly model. Delete strips this
 * connection's references from both beams before deleting the attribute. Highlight and
 * RemoveHighlight share a dictionary of original colors so that a highlight can be undone.
 */
using Zenledex.Core;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Params;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Zenledex.Alu
{
	/// <summary>
	/// A connection between an beam and an other beam, in which the beam
	/// end is cut with the cross section of the other beam.
	/// </summary>
	public class ButtCut : IConnection
	{
		/// <summary>
		/// Captured once in the constructor; together with the assembly model it forms the identity
		/// used by Equals and GetHashCode.
		/// </summary>
		private readonly string attributeName;
		private readonly ConnectionAttribute attribute;
		private readonly AluAssembly assembly;
		private readonly IBeamDb beamDb;
		private IComponent? cutBeamComponent;
		private IComponent? crossBeamComponent;
		/// <summary>
		/// Holds each highlighted component's colors from before its first recolor; null means
		/// nothing is currently highlighted.
		/// </summary>
		private Dictionary<IComponent, ColorProperties>? highlighted;

		/// <summary>
		/// Creates an instance of this connection from its ConnectionAttribute.
		/// </summary>
		/// <exception cref="ArgumentNullException">attribute is null</exception>
		/// <exception cref="ArgumentException">attribute has the wrong connection type</exception>
		public ButtCut(ConnectionAttribute attribute, AluAssembly assembly, IBeamDb beamDb)
		{
			this.attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
			this.attributeName = attribute.GetName();
			this.assembly = assembly ?? throw new ArgumentNullException(nameof(assembly));
			this.beamDb = beamDb ?? throw new ArgumentNullException(nameof(beamDb));
			// Compares against this class's own type constant, so an attribute written for a
			// different connection kind is rejected.
			if (attribute.GetConnectionType() != GetConnectionType())
			{
				throw new ArgumentException(InternalStrings.WrongConnectionType, nameof(attribute));
			}
		}

		/// <inheritdoc/>
		public string GetConnectionType()
		{
			return "ButtCut";
		}

		/// <summary>
		/// A PersistRefException from either lookup is not caught here; each caller decides how to
		/// treat a broken reference.
		/// </summary>
		private void LoadComponents()
		{
			this.cutBeamComponent = attribute.GetComponent("CutBeam");
			this.crossBeamComponent = attribute.GetComponent("CrossBeam");
		}

		/// <inheritdoc/>
		public void Delete()
		{
			// Each lookup is tried on its own, so a broken reference on one beam does not stop the
			// cleanup of the other.
			ModelContextInfo info = this.assembly.Activate();
			try
			{
				this.cutBeamComponent = attribute.GetComponent("CutBeam");
			}
			catch (PersistRefException)
			{
			}

			try
			{
				this.crossBeamComponent = attribute.GetComponent("CrossBeam");
			}
			catch (PersistRefException)
			{
			}

			// Falls back to an empty string so the match predicates below never compare against
			// null.
			string name = this.attribute.GetName() ?? string.Empty;
			if (this.cutBeamComponent != null)
			{
				ConnectionRefAttribute attr
					= new(this.cutBeamComponent);
				// Removes only references whose connection name matches, leaving other connections
				// on the same beam intact.
				attr.RemoveConnectionRef(r => r.ConnectionName.Equals(name));
				attr.Write(this.cutBeamComponent);
			}
			if (this.crossBeamComponent != null)
			{
				ConnectionRefAttribute attr
					= new(this.crossBeamComponent);
				attr.RemoveConnectionRef(r => r.ConnectionName.Equals(name));
				attr.Write(this.crossBeamComponent);
			}
			attribute.Delete();

			// The rebuild runs inside the context opened by Activate, and Close then restores the
			// previous context.
			this.assembly.AssemblyModel.QuickRebuild();
			this.assembly.Close(info);
		}

		/// <inheritdoc/>
		public bool Equals(IConnection? other)
		{
			if (other is ButtCut other2)
			{
				// Two instances are equal when they read the same named attribute in the same
				// assembly model.
				return attributeName.Equals(other2.attributeName)
					&& assembly.AssemblyModel.Equals(other2.assembly.AssemblyModel);
			}
			return false;
		}

		/// <inheritdoc/>
		public override bool Equals(object? obj)
		{
			return Equals(obj as IConnection);
		}

		/// <inheritdoc/>
		public override int GetHashCode()
		{
			unchecked
			{
				// Combines the same two parts that Equals compares; unchecked lets the
				// multiplications wrap instead of throwing on overflow.
				return ((16777619 * 524287)
					+ attributeName.GetHashCode()) * 524287
					+ assembly.AssemblyModel.GetHashCode();
			}
		}

		/// <inheritdoc/>
		public string GetName()
		{
			return "Butt Cut";
		}

		/// <inheritdoc/>
		public void Highlight(Color color)
		{
			if (this.highlighted == null)
			{
				this.highlighted = new Dictionary<IComponent, ColorProperties>();
			}
			try
			{
				this.cutBeamComponent = attribute.GetComponent("CutBeam");
				// The ContainsKey guard keeps the colors captured first, so a second Highlight
				// call does not record the highlight color as the original.
				if (this.cutBeamComponent != null && !this.highlighted.ContainsKey(this.cutBeamComponent))
				{
					this.highlighted[this.cutBeamComponent] = this.cutBeamComponent.GetColorProperties();
				}
			}
			catch (PersistRefException)
			{
			}

			try
			{
				this.crossBeamComponent = attribute.GetComponent("CrossBeam");
				if (this.crossBeamComponent != null && !this.highlighted.ContainsKey(this.crossBeamComponent))
				{
					this.highlighted[this.crossBeamComponent] = this.crossBeamComponent.GetColorProperties();
				}
			}
			catch (PersistRefException)
			{
			}

			foreach (IComponent comp in this.highlighted.Keys)
			{
				// Uses the model's color properties when the component has none, then overrides
				// only the RGB channels.
				ColorProperties prop = comp.GetColorProperties()
					?? comp.GetModel().GetColorProperties();

				prop.Red = color.R;
				prop.Green = color.G;
				prop.Blue = color.B;
				comp.SetColorProperties(prop);
			}
		}

		/// <inheritdoc/>
		public void RemoveHighlight()
		{
			if (this.highlighted != null)
			{
				foreach (var kvp in this.highlighted)
				{
					kvp.Key.SetColorProperties(kvp.Value);
				}
				// Reset to null so that the next Highlight captures the colors as they are at that
				// moment.
				this.highlighted = null;
			}
		}

		/// <inheritdoc/>
		public ConnectionStatus Update()
		{
			try
			{
				LoadComponents();
			}
			catch (PersistRefException e)
			{
				// A suppressed reference error is reported as a broken attribute; any other as a
				// defective one.
				ConnectionError err = e.Suppressed
					? ConnectionError.AttributeBroken
					: ConnectionError.AttributeDefective;
				return new ConnectionStatus(this, err);
			}
			if (this.cutBeamComponent == null || this.crossBeamComponent == null)
			{
				return new ConnectionStatus(
					this, ConnectionError.AttributeDefective);
			}

			AluBeam cutBeam = new AluBeam(this.cutBeamComponent, beamDb);
			Position cutBeamPos = cutBeam.GetPosition();
			Position oldCutBeamPos = new Position(attribute.GetDataEntry("CutBeamPosition"));

			AluBeam crossBeam = new AluBeam(this.crossBeamComponent, beamDb);
			Position crossBeamPos = crossBeam.GetPosition();
			Position oldCrossBeamPos = new Position(attribute.GetDataEntry("CrossBeamPosition"));

			BeamEnd end = (BeamEnd)Enum.Parse(
				typeof(BeamEnd), attribute.GetDataEntry("BeamEnd"));

            // Example: neither beam has moved and the end carries no update mark, so the model is
            // left untouched and None is returned.
            if (!cutBeam.GetEndUpdateMark(end)
				&& cutBeamPos.EqualsRoughly(oldCutBeamPos)
				&& crossBeamPos.EqualsRoughly(oldCrossBeamPos))
			{
				return new ConnectionStatus(this, ConnectionError.None);
			}

			ButtCutSituation s = new ButtCutSituation(cutBeam, crossBeam);
			// Forces the cut onto the end recorded in the attribute.
			s.ForceBeamEnd= end;
			Plane? cutPlane = s.GetCutPlane(out BeamEnd resultEnd);
			if (cutPlane == null)
			{
				return new ConnectionStatus(this, ConnectionError.ConnectionDefective);
			}

			ModelContextInfo info = this.assembly.Activate();

			if (end == BeamEnd.Front)
			{
				cutBeam.SetFront(cutPlane.Value);
			}
			else
			{
				cutBeam.SetBack(cutPlane.Value);
			}

			// Stores the positions read before cutting, so the next Update can detect whether
			// either beam has moved since.
			attribute.SetDataEntry("CutBeamPosition", cutBeamPos.ToAttributeString());
			attribute.SetDataEntry("CrossBeamPosition", crossBeamPos.ToAttributeString());
			attribute.Write();
			this.assembly.AssemblyModel.QuickRebuild();
			this.assembly.Close(info);
			return new ConnectionStatus(this, ConnectionError.None);
		}

		/// <inheritdoc/>
		public int GetPriority()
		{
			return attribute.GetPriority();
		}

		/// <inheritdoc/>
		public IEnumerable<AluBeam> GetEndCutBeams()
		{
			// Components are loaded lazily; a broken reference is swallowed here, and the method
			// then returns an empty array.
			if (this.cutBeamComponent == null)
			{
				try
				{
					LoadComponents();
				}
				catch (PersistRefException)
				{
				}
			}
			if (this.cutBeamComponent == null)
			{
				return Array.Empty<AluBeam>();
			}
			return new AluBeam[]
			{
				new AluBeam(this.cutBeamComponent, this.beamDb)
			};
		}
	}
}
