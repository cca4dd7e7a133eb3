/*
 * Wraps an assembly component that carries a part attribute, exposing its UID, type and assembly
 * UID through PartAttribute and an optional owner through OwnerAttribute. Instance methods change
 * the component's model: feature and sketch dimensions, its placement and its custom properties.
 * Create inserts a new component from a template file into the active assembly and writes the
 * attributes onto it. Copy re-inserts an existing top-level part as an independent or virtual
 * component with a fresh part UID. Create, Copy and SetTransform all work on the active document,
 * which they cast to an assembly.
 */
using Zenledex.Core;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zenledex.Part.BamfPart
{
	public partial class Part
	{
		/// <summary>
		/// Loaded from the component by the public constructor, which throws ArgumentException when
		/// the component has no part attribute.
		/// </summary>
		private readonly PartAttribute attribute;
		/// <summary>
		/// Only the private constructor sets this, so a Part built from a bare component reports a
		/// null Owner.
		/// </summary>
		private readonly OwnerAttribute ownerAttribute;

		public string PartUid
		{
			get => attribute.PartUid;
		}

		public string Type
		{
			get => attribute.Type;
		}

		public string AssemblyUid
		{
			get => attribute.AssemblyUid;
		}

		public Owner Owner
		{
			get => ownerAttribute?.Owner;
		}

		public Part(Component component)
		{
			Component = component ?? throw new ArgumentNullException(nameof(component));
			attribute = new PartAttribute(component);
		}

		private Part(Component component, PartAttribute attribute, OwnerAttribute ownerAttribute)
		{
			Component = component;
			this.attribute = attribute;
			this.ownerAttribute = ownerAttribute;
		}

		public void SetFeatureDimension(string featureName, string dimensionName, double value)
		{
			if (featureName is null)
			{
				throw new ArgumentNullException(nameof(featureName));
			}

			if (dimensionName is null)
			{
				throw new ArgumentNullException(nameof(dimensionName));
			}

			Dimension dimension = Component.GetFeatureByName(featureName)?.GetParameter(dimensionName);

			if (dimension is null)
			{
				throw new ArgumentException("The feature dimension could not be found.");
			}

			double currentValue = dimension.GetSystemValue();

			// The value is written only when it differs roughly from the current one, so an
			// unchanged dimension causes no write; a rejected write raises an exception.
			if (!CoreMath.EqualsRoughly(value, currentValue) && !dimension.SetSystemValue(value))
			{
				throw new Exception("The new dimension value could not be set.");
			}
		}

		public void SetSketchDimensions(string sketchName, IReadOnlyDictionary<string, double> dimensions)
		{
			if (sketchName is null)
			{
				throw new ArgumentNullException(nameof(sketchName));
			}

			if (dimensions is null)
			{
				throw new ArgumentNullException(nameof(dimensions));
			}

			// GetSketch throws ArgumentException when the feature is missing or is not a sketch.
			GetSketch(sketchName).SetDimensions(dimensions);
		}

		public void SetSketchDimension(string sketchName, string dimensionName, double value)
		{
			if (sketchName is null)
			{
				throw new ArgumentNullException(nameof(sketchName));
			}

			if (dimensionName is null)
			{
				throw new ArgumentNullException(nameof(dimensionName));
			}

			GetSketch(sketchName).SetDimension(dimensionName, value);
		}

		private Core.Wrapper.Sketches.Sketch GetSketch(string name)
		{
			Core.Wrapper.Sketches.Sketch sketch = Component.GetFeatureByName(name)?.GetAsSpecificFeature<Core.Wrapper.Sketches.Sketch>();

			if (sketch is null)
			{
				throw new ArgumentException("The sketch could not be found.");
			}

			return sketch;
		}

		public void SetTransform(Matrix transform)
		{
			// A roughly equal transform returns early and leaves the component untouched.
			if (CoreMath.EqualsRoughly(Component.Transform, transform))
			{
				return;
			}

			ModelDoc doc = Solidworks.ActiveDoc;
			AssemblyDoc assembly = (AssemblyDoc) doc;

			Component parentComponent = Component.GetParent();
			Component component = Component;
			AssemblyDoc docToAdjust = assembly;

			// For a component inside a subassembly, the parent is selected and opened for editing,
			// and the same component is looked up again by ShortName in that edit target so the
			// move happens in the subassembly's context. If selection fails, the top-level
			// assembly is adjusted instead.
			if (parentComponent is not null)
			{
				bool selected = SelectionManager.SelectById(parentComponent.GetSelectByIDString(), "COMPONENT", false, 0);

				if (selected)
				{
					assembly.EditAssembly();

					string componentName = Component.ShortName;

					docToAdjust = (AssemblyDoc) assembly.GetEditTarget();
					component = docToAdjust.GetComponents(true).First(c => c.ShortName == componentName);
				}
			}

			// The component is unfixed to allow the move and fixed again afterwards, so it ends
			// fixed at the new transform.
			docToAdjust.UnfixComponents(component);
			component.Transform = transform;
			docToAdjust.FixComponents(component);

			// Clears the selection and leaves subassembly editing so the top-level assembly is the
			// edit target again.
			if (parentComponent is not null)
			{
				doc.ClearSelection();
				assembly.EditAssembly();
			}
		}

		public void AddUserProperties(IReadOnlyDictionary<string, string> properties)
		{
			if (properties is null)
			{
				throw new ArgumentNullException(nameof(properties));
			}

			// The empty configuration name addresses the model's file-wide custom properties
			// rather than a configuration's.
			CustomPropertyManager manager = Component.GetModelDoc().GetCustomPropertyManager("");

			foreach (KeyValuePair<string, string> pair in properties)
			{
				manager.AddStringProperty(pair.Key, pair.Value);
			}
		}

		public static Part Create(PartParameters parameters)
		{
			if (parameters is null)
			{
				throw new ArgumentNullException(nameof(parameters));
			}

			ModelDoc doc = Solidworks.ActiveDoc;
			AssemblyDoc assembly = (AssemblyDoc) doc;
			string title = doc.GetTitle();

			SolidWorks.Interop.swconst.swDocumentTypes_e templateType = parameters.TemplateIsAssembly
				? SolidWorks.Interop.swconst.swDocumentTypes_e.swDocASSEMBLY
				: SolidWorks.Interop.swconst.swDocumentTypes_e.swDocPART;

			// The template is opened with the requested configuration, and the assembly is
			// reactivated by title so that AddComponent inserts into the assembly and not into the
			// template.
			DocumentHandler.OpenDoc(parameters.TemplatePath, templateType, true, parameters.Configuration);
			DocumentHandler.ActivateDoc(title);

			Component component = assembly.AddComponent(parameters.TemplatePath, false);

			if (parameters.VirtualComponent)
			{
				component.MakeVirtual(true, false);
				// A virtual component is stored inside the assembly and only renamed. Otherwise it
				// becomes an independent file next to the assembly: for an assembly in folder D,
				// name "Plate" and a part template, that is D\Plate.SLDPRT.
				component.Name = parameters.Name;
			}
			else
			{
				string path = Path.GetDirectoryName(doc.GetPathName());
				string extension = parameters.TemplateIsAssembly ? ".SLDASM" : ".SLDPRT";
				string newPath = Path.Combine(path, parameters.Name + extension);

				assembly.MakeComponentIndependent(component, newPath);
			}

			DocumentHandler.CloseDoc(parameters.TemplatePath);
			DocumentHandler.ActivateDoc(title);

			// This constructor generates a new part UID; if AssemblyUid is null here,
			// WriteAttribute fills it from the active assembly.
			PartAttribute partAttribute = new PartAttribute(parameters.Type)
			{
				AssemblyUid = parameters.AssemblyUid
			};

			partAttribute.WriteAttribute(component);

			OwnerAttribute ownerAttribute = null;

			if (parameters.Owner is not null)
			{
				ownerAttribute = new OwnerAttribute(parameters.Owner);
				ownerAttribute.WriteAttribute(component);
			}

			return new Part(component, partAttribute, ownerAttribute);
		}

		public static Part Copy(Part part, string name, bool virtualComponent)
		{
			if (part is null)
			{
				throw new ArgumentNullException(nameof(part));
			}

			// Only components directly under the active top-level assembly can be copied.
			if (part.Component.GetParent() is not null)
			{
				throw new ArgumentException("The part component is not part of the current top-level assembly.");
			}

			if (name is null)
			{
				throw new ArgumentNullException(nameof(name));
			}

			if (name.Contains('/') || name.Contains('^'))
			{
				throw new ArgumentException("The name contains illegal characters.");
			}

			string path = part.Component.GetPathName();
			ModelDoc doc = Solidworks.ActiveDoc;
			AssemblyDoc assembly = (AssemblyDoc) doc;

			// The same file is inserted again as a new component, which then carries the source's
			// attributes.
			Component component = assembly.AddComponent(path, false);

			if (virtualComponent)
			{
				// For a virtual copy, an independent file named "Copy of " plus the name and the
				// source's extension is made beside the source file first; the component is then
				// made virtual and renamed.
				string fullName = component.GetPathName();
				string filename = Path.GetFileName(fullName);
				string newPath = Path.Combine(
					Path.GetDirectoryName(fullName),
					"Copy of " + name + Path.GetExtension(filename)
				);

				assembly.MakeComponentIndependent(component, newPath);
				component.MakeVirtual(true, false);
				component.Name = name;
			}
			else
			{
				string filePath = Path.GetDirectoryName(doc.GetPathName());
				// A non-virtual copy becomes a file next to the assembly, keeping the source's
				// extension.
				string extension = Path.GetExtension(path);
				string newPath = Path.Combine(filePath, name + extension);

				assembly.MakeComponentIndependent(component, newPath);
			}

			// The attribute copied with the file is re-read, given a new part UID so the copy is
			// told apart from its source, and written back with its type and assembly UID
			// unchanged.
			PartAttribute partAttribute = new PartAttribute(component);
			partAttribute.GeneratePartUid();
			partAttribute.WriteAttribute(component);

			// The owner is carried over only when the copied component has one.
			OwnerAttribute ownerAttribute = OwnerAttribute.HasOwner(component)
				? new OwnerAttribute(component)
				: null;

			return new Part(component, partAttribute, ownerAttribute);
		}
	}
}
