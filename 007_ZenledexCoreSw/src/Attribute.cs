/*
 * Wraps a SolidWorks attribute feature as a model object. It keeps both the feature and its
 * specific attribute interface, which is obtained in the constructor. It reads and writes the
 * attribute's "XmlTree" string parameter, resolves the entity or component the attribute is
 * attached to, and deletes, selects or maps the attribute into an assembly component. Failed API
 * calls are turned into CadCallException.
 */
using System;
using System.Globalization;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;
using IAttribute = Zenledex.Core.ModelObjects.IAttribute;
using Zenledex.Core.Exceptions;
using Zenledex.Core.Sw.Internal;

namespace Zenledex.Core.Sw
{
	public class Attribute : ModelObject, IAttribute
	{
		internal Attribute(SolidWorks.Interop.sldworks.Feature apiFeature, ModelDoc context) : base(apiFeature, context, ObjectType.Attribute)
		{
			ApiFeature = apiFeature;
			// The cast requires the feature's specific feature to be an attribute; any other kind
			// throws InvalidCastException.
			ApiAttribute = (SolidWorks.Interop.sldworks.Attribute)apiFeature.GetSpecificFeature2();
		}

		internal SolidWorks.Interop.sldworks.Attribute ApiAttribute { get; }
		internal SolidWorks.Interop.sldworks.Feature ApiFeature { get; }

		public string GetContent()
		{
			Parameter parameter = ApiAttribute.GetParameter("XmlTree");
			if (parameter == null)
			{
				const string MethodName = "GetParameter";
				string message = $"The parameter named {"XmlTree"} is missing.";
				throw new CadCallException(MethodName, message);
			}
			// A null string value is returned as empty, so callers get null only through an
			// exception path.
			return parameter.GetStringValue() ?? string.Empty;
		}

		public void SetContent(string content)
		{
			if (content is null) throw new ArgumentNullException(nameof(content));
			Parameter parameter = ApiAttribute.GetParameter("XmlTree");
			if (parameter == null)
			{
				const string MethodName = "GetParameter";
				string message = $"The parameter named {"XmlTree"} is missing.";
				throw new CadCallException(MethodName, message);
			}
			// The content is written for all configurations at once, not only the active one.
			if (!parameter.SetStringValue2(content, (int)swInConfigurationOpts_e.swAllConfiguration, null))
			{
				throw new CadCallException(nameof(parameter.SetStringValue2));
			}
		}

		public string GetName()
		{
			string? name = ApiAttribute.GetName();
			if (name == null)
			{
				throw new CadCallException(nameof(ApiAttribute.GetName));
			}
			return name;
		}

		public IAttributeRef? GetReferencedObject()
		{
			// Suppression is checked only in the current configuration, and only the first array
			// element is used.
			bool[]? apiSuppressionStates = (bool[]?)ApiFeature.IsSuppressed2((int)swInConfigurationOpts_e.swThisConfiguration, null);
			if (apiSuppressionStates == null)
			{
				throw new CadCallException(nameof(ApiFeature.IsSuppressed2), "Method returned NULL.");
			}
			if (apiSuppressionStates.Length < 1)
			{
				throw new CadCallException(nameof(ApiFeature.IsSuppressed2), "Method returned empty array.");
			}
			bool isSuppressed = apiSuppressionStates[0];
			if (isSuppressed)
			{
				// The feature is unsuppressed so that its entity can be resolved, and it is left
				// unsuppressed afterwards.
				if (!ApiFeature.SetSuppression2((int)swFeatureSuppressionAction_e.swUnSuppressFeature, (int)swInConfigurationOpts_e.swThisConfiguration, null))
				{
					string? featureName = ApiFeature.GetNameForSelection(out string _);
					throw new SuppressionException(featureName ?? "");
				}
			}
			// An attached entity takes precedence; the component is the fallback.
			object? entity = ApiAttribute.GetEntity() ?? ApiAttribute.GetComponent();
			if (entity == null)
			{
				// PersistRefException(true) marks a suppressed target, while false marks a
				// deleted, invalid or ambiguous one; any other missing target yields null.
				if (ApiAttribute.GetEntityState((int)swAttributeEntityState_e.swIsEntitySuppressed))
				{
					throw new PersistRefException(true);
				}
				if (ApiAttribute.GetEntityState((int)swAttributeEntityState_e.swIsEntityDeleted)
				    || ApiAttribute.GetEntityState((int)swAttributeEntityState_e.swIsEntityInvalid)
				    || ApiAttribute.GetEntityState((int)swAttributeEntityState_e.swIsEntityAmbiguous))
				{
					throw new PersistRefException(false);
				}
				return null;
			}
			SwObject swObject = new(entity, Context);
			return (IAttributeRef?)swObject.GetObject();
		}

		public void Delete()
		{
			if (!ApiAttribute.Delete(false))
			{
				throw new CadCallException(nameof(ApiAttribute.Delete));
			}
		}

		/// <summary>
		/// Identity is the persist reference within the model, as for every model object, matching GetHashCode.
		/// </summary>
		public bool Equals(IAttribute? other)
		{
			// Only instances of this class can be equal, and the base comparison decides.
			if (other is Attribute o)
			{
				return base.Equals(o);
			}
			return false;
		}

		public override bool Equals(object? obj)
		{
			return Equals(obj as IAttribute);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override void Select(int mark, bool append)
		{
			// The mark must be zero or a single bit. For example, 4 gives 4 & 3 = 0 and passes,
			// while 6 gives 6 & 5 = 4 and is rejected.
			if ((mark & (mark - 1)) != 0)
			{
				throw new ArgumentOutOfRangeException(nameof(mark));
			}
			// Selection works only while the owning document is the active model.
			if (!Context.IsActive())
			{
				throw new ModelContextException(Context.GetTitle(), Context.Instance.GetActiveModel()?.GetTitle());
			}
			if (!append)
			{
				Context.ClearSelections();
			}
			if (!ApiFeature.Select2(append, mark))
			{
				string callParameters = $"Mark = {mark.ToString(CultureInfo.InvariantCulture)}, Append = {append}";
				throw new CadCallException(nameof(ApiFeature.Select2), callParameters);
			}
		}

		public override IModelObject? GetAssemblyObject(IComponent component)
		{
			if (component == null) throw new ArgumentNullException(nameof(component));
			// This cast throws if the component is not this library's Component type.
			Component? c = (Component)component;
			try
			{
				// The feature is mapped into the component's context, and a null result means the
				// component has no counterpart. The new wrapper uses the component's document as
				// its context.
				SolidWorks.Interop.sldworks.Feature? feature = c.ApiComponent.GetCorrespondingEntity(ApiFeature);
				if (feature == null)
					return null;
				return new Attribute(feature, c.Context);
			}
			catch (System.Runtime.InteropServices.ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}
	}
}
