using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Params;
using Zenledex.Core.Sw.Internal;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using SwConst = SolidWorks.Interop.swconst;
using SwDoc = SolidWorks.Interop.sldworks.ModelDoc2;
using SwFeatureFolder = SolidWorks.Interop.sldworks.FeatureFolder;
using Functions = Zenledex.Core.Sw.Internal.Functions;


namespace Zenledex.Core.Sw
{
	/// <summary>
	/// Provides a base implementation for document objects in SolidWorks, such as parts or assemblies.
	/// </summary>
	/// <remarks>
	/// <para>This class wraps a SolidWorks ModelDoc2 object that represents a loaded document in the SolidWorks environment.
	/// It provides methods and properties that apply to all derived document types, such as selection management, graphics refresh, and feature tree operations.
	/// </para>
	/// <para>Derived classes such as <c>AssemblyDoc</c> provide more specific functionality depending on the model type.</para>
	/// </remarks>
	public abstract partial class ModelDoc : IModel, IEquatable<IModel>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ModelDoc"/> class.
		/// </summary>
		/// <param name="apiModelDoc">The SolidWorks API object.</param>
		/// <param name="instance">The SolidWorks instance the document belongs to.</param>
		/// <exception cref="ArgumentNullException"><paramref name="apiModelDoc"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="instance"/> is <see langword="null"/>.</exception>
		protected ModelDoc(SwDoc apiModelDoc, SwInstance instance)
		{
			ApiModelDoc = apiModelDoc ?? throw new ArgumentNullException(nameof(apiModelDoc));
			Instance = instance ?? throw new ArgumentNullException(nameof(instance));
		}

		/// <summary>
		/// Retrieves a named feature from the native CAD model.
		/// </summary>
		/// <param name="name">The name of the feature to retrieve.</param>
		/// <returns>The feature, or <c>null</c> if no feature matches.</returns>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		internal abstract SolidWorks.Interop.sldworks.Feature GetApiFeatureByName(string name);

		/// <summary>
		/// Retrieves a named feature of this model.
		/// </summary>
		/// <param name="name">The name of the feature to retrieve.</param>
		/// <returns>The feature, or <c>null</c> if no feature matches.</returns>
		public abstract IFeature GetFeatureByName(string name);

		/// <summary>
		/// Gets the type of this model.
		/// </summary>
		/// <returns>The model type.</returns>
		public abstract Enums.ModelType GetModelType();

		/// <summary>
		/// Gets the SolidWorks CAD instance that this model is part of.
		/// </summary>
		internal SwInstance Instance { get; }

		/// <summary>
		/// Gets the underlying SolidWorks ModelDoc object.
		/// </summary>
		internal SwDoc ApiModelDoc { get; }

		/// <summary>
		/// Gets a value indicating whether the native CAD model has been closed.
		/// </summary>
		public bool Closed
		{
			get;
			internal set;
		}

		#region Internal members

		/// <summary>
		/// Gets the model's extension object.
		/// </summary>
		/// <returns>An object that inherits from <see cref="SolidWorks.Interop.sldworks.ModelDocExtension"/>.</returns>
		/// <exception cref="CadCallException">The acquisition failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		internal SolidWorks.Interop.sldworks.ModelDocExtension GetExtension()
		{
			// A null property becomes CadCallException. That is not an ExternalException, so it
			// passes the catch unchanged, while COM failures are wrapped as CadInteropException.
			try
			{
				var apiExtension = ApiModelDoc.Extension;
				if (apiExtension is null)
					throw new CadCallException(ApiModelDoc.GetFullMemberName(nameof(SwDoc.Extension)));
				return apiExtension;
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Gets the feature manager object.
		/// </summary>
		/// <exception cref="CadCallException">The acquisition failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		internal SolidWorks.Interop.sldworks.FeatureManager GetFeatureManager()
		{
			try
			{
				var apiFeatureManager = ApiModelDoc.FeatureManager;
				if (apiFeatureManager is null)
					throw new CadCallException(ApiModelDoc.GetFullMemberName(nameof(SwDoc.FeatureManager)));
				return apiFeatureManager;
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Gets the selection manager object.
		/// </summary>
		/// <exception cref="CadCallException">The acquisition failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		internal SolidWorks.Interop.sldworks.SelectionMgr GetSelectionManager()
		{
			try
			{
				// SelectionManager is exposed as object, hence the cast. A null result passes
				// through the cast and is caught by the check below.
				var apiSelectionManager = (SolidWorks.Interop.sldworks.SelectionMgr)ApiModelDoc.SelectionManager;
				if (apiSelectionManager is null)
					throw new CadCallException(ApiModelDoc.GetFullMemberName(nameof(SwDoc.SelectionManager)));
				return apiSelectionManager;
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Gets the sketch manager object.
		/// </summary>
		/// <exception cref="CadCallException">The acquisition failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		internal SolidWorks.Interop.sldworks.SketchManager GetSketchManager()
		{
			try
			{
				var apiSketchManager = ApiModelDoc.SketchManager;
				if (apiSketchManager is null)
					throw new CadCallException(ApiModelDoc.GetFullMemberName(nameof(SwDoc.SketchManager)));
				return apiSketchManager;
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		#endregion

		/// <inheritdoc/>
		/// <exception cref="ArgumentNullException"><paramref name="namedObjects"/> is <see langword="null"/>.
		/// -or- <paramref name="namedObjects"/> contains <see langword="null"/> elements.</exception>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="mark"/> is neither 0 nor a power of 2.</exception>
		/// <exception cref="ModelContextException">The model is not the active model in the SolidWorks instance.</exception>
		/// <exception cref="ArgumentContextException">At least one of the elements of <paramref name="namedObjects"/> is not an object of this model.</exception>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public void Select(ISet<INamedObject> namedObjects, int mark, bool append = false)
		{
			if (namedObjects is null)
				throw new ArgumentNullException(nameof(namedObjects));
			// Accepts 0 or a value with a single set bit. For 4, 4 & 3 is 0 and passes; for 6, 6 &
			// 5 is 4 and is rejected.
			if ((mark & (mark - 1)) != 0)
				throw new ArgumentOutOfRangeException(nameof(mark));
			if (!IsActive())
				throw new ModelContextException(GetTitle(), Instance.GetActiveModel()?.GetTitle());
			// Every element is validated before the try block. A bad element therefore throws
			// before the prior selection is cleared or anything new is selected.
			foreach (var namedObject in namedObjects)
			{
				// A null element stays null through the cast and is caught by the check below. An
				// element that does not implement IModelObject makes the cast throw
				// InvalidCastException.
				var modelObject = (IModelObject)namedObject;
				if (modelObject is null)
					throw new ArgumentException(Resources.InternalStrings.CollectionContainsNull);
				if (!modelObject.GetContext().Equals(this))
					throw new ArgumentContextException(nameof(namedObjects));
			}
			try
			{
				// Clear any prior selection if requested.
				if (!append)
					ApiModelDoc.ClearSelection2(true);
				// Add the new selection.
				var apiExtension = GetExtension();
				// Objects are selected one by one with append set, so they accumulate under the
				// same mark. If one SelectByID2 call fails, the objects already selected stay
				// selected.
				foreach (var namedObject in namedObjects)
				{
					// Get the name of the object.
					var name = namedObject.GetFullName();
					// Get the SolidWorks type name of this object.
					string type;
					// The object type decides the type string that SelectByID2 matches against,
					// and Solid and Surface share "BODYFEATURE". Any other type throws a plain
					// Exception, possibly after the prior selection has already been cleared.
					switch (namedObject.GetObjectType())
					{
						case Enums.ObjectType.Component:
							type = "COMPONENT";
							break;
						case Enums.ObjectType.FeatureFolder:
							type = "FTRFOLDER";
							break;
						case Enums.ObjectType.Axis:
							type = "AXIS";
							break;
						case Enums.ObjectType.Plane:
							type = "PLANE";
							break;
						case Enums.ObjectType.Point:
							type = "DATUMPOINT";
							break;
						case Enums.ObjectType.Sketch:
							type = "SKETCH";
							break;
						case Enums.ObjectType.Solid:
							type = "BODYFEATURE";
							break;
						case Enums.ObjectType.Surface:
							type = "BODYFEATURE";
							break;
						case Enums.ObjectType.Attribute:
							type = "ATTRIBUTE";
							break;
						default:
							throw new Exception(Resources.InternalStrings.UnexpectedEnum);
					}
					// Select the object via internal name and type.
					if (!apiExtension.SelectByID2(name, type, 0, 0, 0, true, mark, null, 0))
						throw new CadCallException(nameof(apiExtension.SelectByID2),
							string.Format(CultureInfo.InvariantCulture, "Name = {0}, Type = {1}, Mark = {2}", name, type, mark));
				}
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Clears all active selections of this model in SolidWorks.
		/// </summary>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public void ClearSelections()
		{
			try
			{
				ApiModelDoc.ClearSelection2(true);
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Clears all active selections of this model that use a certain mark in SolidWorks.
		/// </summary>
		/// <param name="mark">The mark. Must be 0 or a power of 2.</param>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="mark"/> is neither 0 nor a power of 2.</exception>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public void ClearSelections(int mark)
		{
			if ((mark & (mark - 1)) != 0)
				throw new ArgumentOutOfRangeException(nameof(mark));
			var apiSelectionManager = GetSelectionManager();
			try
			{
				// Return if there's no selections to clear.
				int count = apiSelectionManager.GetSelectedObjectCount2(mark);
				// A negative count is treated as a failed call. A count of zero returns early, so
				// DeSelect2 is never called with an empty array.
				if (count < 0)
					throw new CadCallException(apiSelectionManager.GetFullMemberName(nameof(apiSelectionManager.GetSelectedObjectCount2)));
				if (count == 0)
					return;
				// Clear the requested selections using the mark filter.
				int[] indices = Enumerable.Range(1, count).ToArray();
				// Any return value other than 1 counts as failure.
				if (apiSelectionManager.DeSelect2(indices, mark) != 1)
					throw new CadCallException(apiSelectionManager.GetFullMemberName(nameof(apiSelectionManager.DeSelect2)));
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Indicates whether the model is currently blocked from editing.
		/// </summary>
		/// <returns><c>true</c> if the model is blocked; otherwise <c>false</c>.</returns>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		public bool IsBlocked()
		{
			try
			{
				var state = (SwConst.swBlockingStates_e)ApiModelDoc.GetBlockingState();
				// Casting an int to an enum never fails, so IsDefined is what catches values
				// outside swBlockingStates_e. Such a value throws instead of being reported as
				// blocked or unblocked.
				if (!Enum.IsDefined(typeof(SwConst.swBlockingStates_e), state))
					throw new CadCallException(ApiModelDoc.GetFullMemberName(nameof(SwDoc.GetBlockingState)), state.ToString());
				// Every defined state except None counts as blocked.
				return state != SwConst.swBlockingStates_e.swBlockingStates_None;
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Refreshes the model's visual appearance.
		/// </summary>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		public void RefreshGraphics()
		{
			try
			{
				// ActiveView is exposed as object. A null view becomes CadCallException rather
				// than failing on the redraw call.
				var apiModelView = (SolidWorks.Interop.sldworks.ModelView)ApiModelDoc.ActiveView;
				if (apiModelView is null)
					throw new CadCallException(ApiModelDoc.GetFullMemberName(nameof(SwDoc.ActiveView)));
				apiModelView.GraphicsRedraw(null);
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Refreshes the model's feature tree.
		/// </summary>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		public void RefreshFeatureTree()
		{
			var apiFeatureManager = GetFeatureManager();
			try
			{
				apiFeatureManager.UpdateFeatureTree();
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		public void SetUserControl(bool userHasControl)
		{
			var apiFeatureManager = GetFeatureManager();
			try
			{
				// The feature tree flags are set before the view is fetched. If no view is found,
				// they have already changed by the time CadCallException is thrown.
				apiFeatureManager.EnableFeatureTree = userHasControl;
				apiFeatureManager.EnableFeatureTreeWindow = userHasControl;
				var apiModelView = (SolidWorks.Interop.sldworks.ModelView)ApiModelDoc.ActiveView;
				if (apiModelView is null)
					throw new CadCallException(ApiModelDoc.GetFullMemberName(nameof(SwDoc.ActiveView)));
				// One flag drives the tree, the tree window and graphics updates together: false
				// suspends all three and true restores them.
				apiModelView.EnableGraphicsUpdate = userHasControl;
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		/// <exception cref="ModelContextException">The model is not the active model in the SolidWorks instance.</exception>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public ISketch AddAndActivate3DSketch()
		{
			if (!IsActive())
				throw new ModelContextException(GetTitle(), Instance.GetActiveModel()?.GetTitle());
			// The active-model check comes first, so nothing changes on a non-active model.
			// Clearing then ensures the sketch is inserted with nothing selected.
			ClearSelections();
			var apiSketchManager = GetSketchManager();
			try
			{
				apiSketchManager.Insert3DSketch(false);
				// The new sketch is read back from ActiveSketch. Null there means the sketch could
				// not be created or retrieved.
				var sketch = (SolidWorks.Interop.sldworks.Sketch)apiSketchManager.ActiveSketch;
				if (sketch is null)
					throw new CadCallException(nameof(apiSketchManager.ActiveSketch),
						"The new sketch could not be created or retrieved.");
				return new Sketch(sketch, this);
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentException">An attribute or feature with the same name already exists.</exception>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public IAttribute AddAttribute(string name)
		{
			// Check the name.
			if (name is null)
				throw new ArgumentNullException(nameof(name));
			// Attributes are found through GetApiFeatureByName, so the name must be free among all
			// features, not just among attributes.
			if (GetApiFeatureByName(name) is not null)
				throw new ArgumentException($"An attribute or feature named {name} already exists.", nameof(name));
			// Create an instance of the attribute type and attach it to the part.
			// The instance is empty and has no callback.
			if (Instance.ApiXmlAttributeDef.CreateInstance5(ApiModelDoc, null, name, 1, 2) is null)
			{
				throw new CadCallException(nameof(Instance.ApiXmlAttributeDef.CreateInstance5),
					string.Format(CultureInfo.InvariantCulture, "Owner = {0}, Name = {1}", GetTitle(), name));
			}
			// The new attribute is read back by name. This returns null if the feature under that
			// name does not resolve to an Attribute.
			var attribute = (Attribute)GetAttributeByName(name);
			return attribute;
		}

		/// <inheritdoc/>
		/// <exception cref="ArgumentNullException"><paramref name="cutParams"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentContextException"><paramref name="cutParams"/> contains elements that belong to another context.</exception>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		/// <exception cref="ModelContextException">The model is not the active model in the SolidWorks instance.</exception>
		public IRevolveCut AddRevolveCut(IRevolveCutParams cutParams)
		{
			#region Implementation

			static SwConst.swRevolveType_e ParseRevolveType(Enums.RevolveType revolveType)
			{
				// Each RevolveType maps to exactly one swRevolveType_e. This runs while the call
				// arguments are built, after the selections are made, so an unknown value throws
				// with those selections still in place.
				return revolveType switch
				{
					Enums.RevolveType.BlindFromStart => SwConst.swRevolveType_e.swRevolveTypeOneDirection,
					Enums.RevolveType.MidPlane => SwConst.swRevolveType_e.swRevolveTypeMidPlane,
					Enums.RevolveType.BlindFromEnd => SwConst.swRevolveType_e.swRevolveTypeTwoDirection,
					_ => throw new Exception("Invalid enum value.")
				};
			}
			#endregion

			if (cutParams is null)
				throw new ArgumentNullException(nameof(cutParams));
			// Clear selections and select the sketches and axes.
			ClearSelections();
			// Selections are appended after the clear, so the cut sees exactly the objects in
			// cutParams.Selections. Every key must be a ModelObject, or the cast throws.
			foreach (var selection in cutParams.Selections)
				((ModelObject)selection.Key).Select(selection.Value, true);
			// Create the cut.
			var apiFeatureManager = GetFeatureManager();
			try
			{
				// The cut is built from the current selection, so the selection loop above must
				// run before this call.
				var apiFeature = apiFeatureManager.FeatureRevolveCut2(cutParams.Angle, cutParams.ReverseDir,
					cutParams.Angle2, (int)ParseRevolveType(cutParams.RevolveType), 0, cutParams.OnlyAffectSelections,
					cutParams.AutoSelect, cutParams.OnlyAffectAssemblySelections, cutParams.AutoSelectAssembly,
					cutParams.PropagateAssembly);
				if (apiFeature is null)
					throw new CadCallException(nameof(apiFeatureManager.FeatureRevolveCut2));
				return new RevolveCut(apiFeature, this);
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		/// <exception cref="ArgumentNullException"><paramref name="cutParams"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentContextException"><paramref name="cutParams"/> contains elements that belong to another context.</exception>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		/// <exception cref="ModelContextException">The model is not the active model in the SolidWorks instance.</exception>
		public IExtrudeCut AddExtrudeCut(ICutParams cutParams)
		{
			#region Implementation

			static SwConst.swEndConditions_e ParseEndCondition(Enums.ExtrudeEnd extrudeEnd)
			{
				// Both end conditions go through this mapping. An unmapped value throws while the
				// FeatureCut4 arguments are built.
				return extrudeEnd switch
				{
					Enums.ExtrudeEnd.Blind => SwConst.swEndConditions_e.swEndCondBlind,
					Enums.ExtrudeEnd.MidPlane => SwConst.swEndConditions_e.swEndCondMidPlane,
					Enums.ExtrudeEnd.OffsetFromSurface => SwConst.swEndConditions_e.swEndCondOffsetFromSurface,
					Enums.ExtrudeEnd.ThroughAll => SwConst.swEndConditions_e.swEndCondThroughAll,
					Enums.ExtrudeEnd.ThroughAllBoth => SwConst.swEndConditions_e.swEndCondThroughAllBoth,
					Enums.ExtrudeEnd.ThroughNext => SwConst.swEndConditions_e.swEndCondThroughNext,
					Enums.ExtrudeEnd.UpToBody => SwConst.swEndConditions_e.swEndCondUpToBody,
					Enums.ExtrudeEnd.UpToNext => SwConst.swEndConditions_e.swEndCondUpToNext,
					Enums.ExtrudeEnd.UpToSelection => SwConst.swEndConditions_e.swEndCondUpToSelection,
					_ => throw new Exception("Invalid enum value."),
				};
			}
			#endregion

			if (cutParams is null)
				throw new ArgumentNullException(nameof(cutParams));
			// Clear selections and select the sketches, axes, faces.
			ClearSelections();
			foreach (var selection in cutParams.Selections)
				((ModelObject)selection.Key).Select(selection.Value, true);
			// Get the start condition.
			SwConst.swStartConditions_e startCondition;
			// The start condition is resolved after the selections are made. An unknown value
			// throws a plain Exception and leaves that selection in place.
			switch (cutParams.Start)
			{
				case Enums.ExtrudeStart.Offset:
					startCondition = SwConst.swStartConditions_e.swStartOffset;
					break;
				case Enums.ExtrudeStart.SketchPlane:
					startCondition = SwConst.swStartConditions_e.swStartSketchPlane;
					break;
				case Enums.ExtrudeStart.Surface:
					startCondition = SwConst.swStartConditions_e.swStartSurface;
					break;
				case Enums.ExtrudeStart.Vertex:
					startCondition = SwConst.swStartConditions_e.swStartVertex;
					break;
				default:
					throw new Exception("Invalid enum value.");
			}
			// Create the cut.
			var apiFeatureManager = GetFeatureManager();
			try
			{
				// A null draft angle turns that draft flag off and passes 0 as the angle. The
				// outward flags are negated before being passed. For example, DraftAngle1 = null
				// and DraftAngle2 = 0.1 give flags false, true and angles 0, 0.1.
				var apiFeature = apiFeatureManager.FeatureCut4(cutParams.SingleEnded, cutParams.FlipCut, cutParams.FlipDirection,
					(int)ParseEndCondition(cutParams.EndCondition1), (int)ParseEndCondition(cutParams.EndCondition2),
					cutParams.ExtrusionDepth1, cutParams.ExtrusionDepth2, cutParams.DraftAngle1 != null, cutParams.DraftAngle2 != null,
					!cutParams.DraftAngle1Outward, !cutParams.DraftAngle2Outward, cutParams.DraftAngle1 ?? 0, cutParams.DraftAngle2 ?? 0,
					cutParams.FlipOffset1, cutParams.FlipOffset2, cutParams.TranslateSurface1, cutParams.TranslateSurface2,
					cutParams.SheetMetalNormal, cutParams.OnlyAffectSelections, cutParams.AutoSelect, cutParams.OnlyAffectAssemblySelections,
					cutParams.AutoSelectAssembly, cutParams.PropagateAssembly, (int)startCondition, cutParams.StartOffset,
					cutParams.FlipStartOffset, cutParams.SheetMetalOptimize);
				if (apiFeature is null)
					throw new CadCallException(apiFeatureManager.GetFullMemberName(nameof(apiFeatureManager.FeatureCut4)), cutParams.ToString());
				return new ExtrudeCut(apiFeature, this);
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.
		/// -or- <paramref name="attributes"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentException">The name contains illegal characters.
		/// -or- <paramref name="attributes"/> is empty.
		/// -or- <paramref name="attributes"/> contains <see langword="null"/> elements.
		/// -or- <paramref name="attributes"/> contains elements that are no children of this model.</exception>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		/// <exception cref="ArgumentContextException">At least one of the attributes does not belong to this model.</exception>
		public IFolder AddFolder(string name, ISet<IAttribute> attributes)
		{
			if (name is null)
				throw new ArgumentNullException(nameof(name));
			// Check name for illegal characters.
			if (name.Any(c => Instance.InvalidNameChars.Contains(c)))
				throw new ArgumentException("The name contains illegal characters.", nameof(name));
			// Check name availability.
			if (GetApiFeatureByName(name) is not null)
				throw new ArgumentException("A feature with the same name already exists.", nameof(name));
			// Check attributes.
			if (attributes is null)
				throw new ArgumentNullException(nameof(attributes));
			// An empty set is rejected, so the folder always holds at least one attribute.
			if (!attributes.Any())
				throw new ArgumentException("The collection contains no elements.", nameof(attributes));
			foreach (var attribute in attributes)
			{
				if (attribute is null)
					throw new ArgumentException("The collection contains NULL elements.", nameof(attributes));
				if (!attribute.GetContext().Equals(this))
					throw new ArgumentContextException(nameof(attributes), GetTitle(), attribute.GetContext().GetTitle());
				// A non-null component means the attribute sits inside a component rather than
				// directly in this model. Such attributes are rejected.
				if (((SolidWorks.Interop.sldworks.Entity)((Attribute)attribute).ApiFeature).GetComponent() != null)
					throw new ArgumentException("One or more attributes are not direct children of the model.", nameof(attributes));
			}
			// Select all attributes.
			var apiExtension = GetExtension();
			// The selection is cleared first, then each attribute is added with append set, so the
			// folder created below wraps exactly these attributes.
			ApiModelDoc.ClearSelection2(true);
			foreach (var attribute in attributes)
			{
				var attributeName = attribute.GetName();
				if (!apiExtension.SelectByID2(attributeName, "ATTRIBUTE", 0, 0, 0, true, 1, null, 0))
					throw new CadCallException(nameof(apiExtension.SelectByID2), attributeName);
			}
			// Create the folder.
			var apiFeatureManager = GetFeatureManager();
			// The folder is built from the current selection, so nothing may be selected or
			// deselected between the loop above and this call.
			var apiFeature = (SolidWorks.Interop.sldworks.Feature)apiFeatureManager.InsertFeatureTreeFolder2((int)SwConst.swFeatureTreeFolderType_e.swFeatureTreeFolder_Containing);
			if (apiFeature is null)
				throw new CadCallException(nameof(apiFeatureManager.InsertFeatureTreeFolder2));
			// Set the folder's name.
			apiFeature.Name = name;
			// Retrieve the SolidWorks object.
			var apiSpecificFeature = (SwFeatureFolder)apiFeature.GetSpecificFeature2();
			if (apiSpecificFeature is null)
				throw new CadCallException(nameof(apiFeature.GetSpecificFeature2));
			return new FeatureFolder(apiSpecificFeature, this);
		}

		/// <summary>
		/// Clears the active selections of this model that are of a certain kind.
		/// </summary>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public void ClearSelections(SelectionType type)
		{
			var apiSelectionManager = GetSelectionManager();
			try
			{
				// Selections are numbered from 1; mark -1 covers every mark.
				int count = apiSelectionManager.GetSelectedObjectCount2(-1);
				if (count < 0)
					throw new CadCallException(apiSelectionManager.GetFullMemberName(nameof(apiSelectionManager.GetSelectedObjectCount2)));
				int[] indices = Enumerable.Range(1, count).Where(i => type == SelectionType.Component && apiSelectionManager.GetSelectedObject6(i, -1) is SolidWorks.Interop.sldworks.Component2).ToArray();
				if (indices.Length > 0 && apiSelectionManager.DeSelect2(indices, -1) != 1)
					throw new CadCallException(apiSelectionManager.GetFullMemberName(nameof(apiSelectionManager.DeSelect2)));
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		public void SuppressObjects(ISet<INamedObject> namedObjects) => EditSelected(namedObjects, () => ApiModelDoc.EditSuppress2(), nameof(SwDoc.EditSuppress2));

		/// <inheritdoc/>
		public void ResolveObjects(ISet<INamedObject> namedObjects) => EditSelected(namedObjects, () => ApiModelDoc.EditUnsuppress2(), nameof(SwDoc.EditUnsuppress2));

		// Selects the objects alone (mark 1), then runs an edit call that acts on that selection.
		private void EditSelected(ISet<INamedObject> namedObjects, Func<bool> edit, string memberName)
		{
			Select(namedObjects, 1, false);
			try
			{
				if (!edit())
					throw new CadCallException(ApiModelDoc.GetFullMemberName(memberName));
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		public IList<IAttribute> GetAttributes()
		{
			try
			{
				var attributes = new List<IAttribute>();
				var apiFeature = (SolidWorks.Interop.sldworks.Feature)ApiModelDoc.FirstFeature();
				while (apiFeature is not null)
				{
					if (new SwObject(apiFeature, this) { ThrowUnsupported = false }.GetObject() is Attribute attribute)
						attributes.Add(attribute);
					apiFeature = (SolidWorks.Interop.sldworks.Feature)apiFeature.GetNextFeature();
				}
				return attributes;
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		public IEquations GetEquations()
		{
			try
			{
				SolidWorks.Interop.sldworks.EquationMgr apiEquationMgr = ApiModelDoc.GetEquationMgr() ?? throw new CadCallException(ApiModelDoc.GetFullMemberName(nameof(ApiModelDoc.GetEquationMgr)));
				return new Equations(apiEquationMgr);
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		public IFolder AddFolder(string name, ISet<IFeature> features)
		{
			if (name is null)
				throw new ArgumentNullException(nameof(name));
			if (name.Any(c => Instance.InvalidNameChars.Contains(c)))
				throw new ArgumentException("The name contains illegal characters.", nameof(name));
			if (GetApiFeatureByName(name) is not null)
				throw new ArgumentException("A feature with the same name already exists.", nameof(name));
			if (features is null)
				throw new ArgumentNullException(nameof(features));
			if (!features.Any())
				throw new ArgumentException("The collection contains no elements.", nameof(features));
			foreach (var feature in features)
			{
				if (feature is null)
					throw new ArgumentException("The collection contains NULL elements.", nameof(features));
				if (!feature.GetContext().Equals(this))
					throw new ArgumentContextException(nameof(features), GetTitle(), feature.GetContext().GetTitle());
				if (feature.GetComponent() != null)
					throw new ArgumentException("One or more features are not direct children of the model.", nameof(features));
			}
			// As for attributes: the features alone are selected and the folder is built from the selection.
			var apiExtension = GetExtension();
			ApiModelDoc.ClearSelection2(true);
			foreach (var feature in features)
			{
				if (!apiExtension.SelectByID2(feature.GetName(), "BODYFEATURE", 0, 0, 0, true, 1, null, 0))
					throw new CadCallException(nameof(apiExtension.SelectByID2), feature.GetName());
			}
			var apiFeatureManager = GetFeatureManager();
			var apiFeature = (SolidWorks.Interop.sldworks.Feature)apiFeatureManager.InsertFeatureTreeFolder2((int)SwConst.swFeatureTreeFolderType_e.swFeatureTreeFolder_Containing);
			if (apiFeature is null)
				throw new CadCallException(nameof(apiFeatureManager.InsertFeatureTreeFolder2));
			apiFeature.Name = name;
			var apiSpecificFeature = (SwFeatureFolder)apiFeature.GetSpecificFeature2();
			if (apiSpecificFeature is null)
				throw new CadCallException(nameof(apiFeature.GetSpecificFeature2));
			return new FeatureFolder(apiSpecificFeature, this);
		}

		/// <inheritdoc/>
		/// <exception cref="ArgumentNullException"><paramref name="namedObjects"/> is <see langword="null"/>.
		/// -or- <paramref name="namedObjects"/> contains <see langword="null"/> elements.</exception>
		/// <exception cref="ModelContextException">The model is not the active model in the SolidWorks instance.</exception>
		/// <exception cref="ArgumentContextException">At least one of the elements of <paramref name="namedObjects"/> is not an object of this model.</exception>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public void DeleteObjects(ISet<INamedObject> namedObjects, bool includeChildren, bool includeAbsorbed)
		{
			// Select validates the set, requires the active model and replaces the current
			// selection with mark 1. DeleteSelection2 then deletes exactly that selection.
			if (namedObjects is null)
				throw new ArgumentNullException(nameof(namedObjects));
			// Select the objects to be deleted.
			Select(namedObjects, 1, false);
			// Delete the selection.
			var apiExtension = GetExtension();
			try
			{
				// Options start with no flags, and each flag is OR-ed in only when requested. Both
				// true gives swDelete_Absorbed | swDelete_Children.
				var options = (SwConst.swDeleteSelectionOptions_e)0;
				if (includeAbsorbed)
					options |= SwConst.swDeleteSelectionOptions_e.swDelete_Absorbed;
				if (includeChildren)
					options |= SwConst.swDeleteSelectionOptions_e.swDelete_Children;
				if (!apiExtension.DeleteSelection2((int)options))
					throw new CadCallException(apiExtension.GetFullMemberName(nameof(apiExtension.DeleteSelection2)));
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		public bool Equals(IModel other)
		{
			var modelDoc = other as ModelDoc;
			// Two wrappers are equal when they wrap the same ApiModelDoc. Null, or any IModel that
			// is not a ModelDoc, compares unequal.
			return modelDoc is not null && ApiModelDoc.Equals(modelDoc.ApiModelDoc);
		}

		/// <inheritdoc/>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public void FullRebuild()
		{
			var apiExtension = GetExtension();
			try
			{
				apiExtension.ForceRebuildAll();
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public IAttribute GetAttributeByName(string name)
		{
			if (name is null)
				throw new ArgumentNullException(nameof(name));
			var apiFeature = GetApiFeatureByName(name);
			if (apiFeature == null)
				return null;
			// With ThrowUnsupported off, an unsupported feature gives null instead of an
			// exception. The as-cast also yields null for a supported feature that is not an
			// Attribute.
			return new SwObject(apiFeature, this) { ThrowUnsupported = false }.GetObject() as Attribute;
		}

		/// <inheritdoc/>
		public ICadInstance GetCadInstance()
		{
			return Instance;
		}

		/// <inheritdoc/>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public ColorProperties GetColorProperties()
		{
			try
			{
				var apiColor = (double[])ApiModelDoc.MaterialPropertyValues;
				if (apiColor is null)
					throw new CadCallException(ApiModelDoc.GetFullMemberName(nameof(SwDoc.MaterialPropertyValues)));
				try
				{
					// SwColorProperties rejects a bad array with ArgumentException. Because the
					// data came from the CAD system, this is reported as a failed CAD call.
					var converter = new SwColorProperties(apiColor);
					return converter.ColorProperties;
				}
				catch (ArgumentException ex)
				{
					throw new CadCallException(ApiModelDoc.GetFullMemberName(nameof(SwDoc.MaterialPropertyValues)), ex.Message);
				}
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public ICustomProperties GetCustomProperties()
		{
			try
			{
				var apiManager = ApiModelDoc.Extension.CustomPropertyManager[string.Empty];
				if (apiManager is null)
					throw new CadCallException(ApiModelDoc.Extension.GetFullMemberName(nameof(ApiModelDoc.Extension.CustomPropertyManager)));
				return new CustomProperties(apiManager);
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public List<IFeature> GetFeatures()
		{
			try
			{
				var features = new List<IFeature>();
				var apiFeature = (SolidWorks.Interop.sldworks.Feature)ApiModelDoc.FirstFeature();
				while (apiFeature is not null)
				{
					// Unsupported features and objects that are not a Feature are skipped. The
					// list keeps the traversal order, from FirstFeature through GetNextFeature.
					if (new SwObject(apiFeature, this) { ThrowUnsupported = false }.GetObject() is Feature feature)
						features.Add(feature);
					apiFeature = (SolidWorks.Interop.sldworks.Feature)apiFeature.GetNextFeature();
				}

				return features;
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public FileInfo GetPath()
		{
			try
			{
				var apiPath = (string)ApiModelDoc.GetPathName();
				// A null or empty path yields null. Save refuses such a model, and SaveAs then
				// skips the name comparison.
				return string.IsNullOrEmpty(apiPath) ? null : new FileInfo(apiPath);
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public string GetTitle()
		{
			try
			{
				string apiTitle = (string)ApiModelDoc.GetTitle();
				if (apiTitle is null)
					throw new CadCallException(ApiModelDoc.GetFullMemberName(nameof(SwDoc.GetTitle)));
				return apiTitle;
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		public bool IsActive()
		{
			// A null active model compares unequal, so having no active model means this model is
			// not active.
			var activeModel = Instance.GetActiveModel();
			return Equals(activeModel);
		}

		/// <inheritdoc/>
		/// <exception cref="ArgumentNullException"><paramref name="folder"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="attribute"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentContextException"><paramref name="folder"/> belongs to another context.</exception>
		/// <exception cref="ArgumentException"><paramref name="folder"/> is no direct child of this model.</exception>
		/// <exception cref="ArgumentContextException"><paramref name="attribute"/> belongs to another context.</exception>
		/// <exception cref="ArgumentException"><paramref name="attribute"/> is no direct child of this model.</exception>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public void MoveToFolder(IFolder folder, IAttribute attribute)
		{
			if (folder is null)
				throw new ArgumentNullException(nameof(folder));
			// The folder and the attribute must both belong to this model and sit directly in it,
			// not inside a component. Each is checked in turn before any reordering.
			if (!folder.GetContext().Equals(this))
				throw new ArgumentContextException(nameof(folder), GetTitle(), folder.GetContext().GetTitle());
			if (((SolidWorks.Interop.sldworks.Entity)((FeatureFolder)folder).ApiFeature).GetComponent() != null)
				throw new ArgumentException("The folder is not direct a child of the model.", nameof(folder));
			if (attribute is null)
				throw new ArgumentNullException(nameof(attribute));
			if (!attribute.GetContext().Equals(this))
				throw new ArgumentContextException(nameof(attribute), GetTitle(), attribute.GetContext().GetTitle());
			if (((SolidWorks.Interop.sldworks.Entity)((Attribute)attribute).ApiFeature).GetComponent() != null)
				throw new ArgumentException("The attribute is not direct a child of the model.", nameof(attribute));
			var apiExtension = GetExtension();
			if (!apiExtension.ReorderFeature(attribute.GetName(), folder.GetName(), 5))
			{
				throw new CadCallException(nameof(apiExtension.ReorderFeature),
					string.Format(CultureInfo.InvariantCulture, "Attribute = {0}, Folder = {1}",
					attribute.GetName(), folder.GetName()));
			}
		}

		/// <inheritdoc/>
		public void MoveToFolder(IFolder folder, IFeature feature)
		{
			if (folder is null)
				throw new ArgumentNullException(nameof(folder));
			if (!folder.GetContext().Equals(this))
				throw new ArgumentContextException(nameof(folder), GetTitle(), folder.GetContext().GetTitle());
			if (folder.GetComponent() != null)
				throw new ArgumentException("The folder is not direct a child of the model.", nameof(folder));
			if (feature is null)
				throw new ArgumentNullException(nameof(feature));
			if (!feature.GetContext().Equals(this))
				throw new ArgumentContextException(nameof(feature), GetTitle(), feature.GetContext().GetTitle());
			if (feature.GetComponent() != null)
				throw new ArgumentException("The feature is not direct a child of the model.", nameof(feature));
			if (!GetExtension().ReorderFeature(feature.GetName(), folder.GetName(), 5))
				throw new CadCallException(nameof(SolidWorks.Interop.sldworks.ModelDocExtension.ReorderFeature),
					string.Format(CultureInfo.InvariantCulture, "Feature = {0}, Folder = {1}", feature.GetName(), folder.GetName()));
		}

		/// <inheritdoc/>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public void QuickRebuild()
		{
			try
			{
				ApiModelDoc.EditRebuild3();
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public void Rebuild(bool topLevelOnly)
		{
			try
			{
				ApiModelDoc.ForceRebuild3(topLevelOnly);
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		/// <exception cref="ArgumentNullException"><paramref name="persistRef"/> is <see langword="null"/>.</exception>
		/// <exception cref="FormatException">The persist reference is improperly formatted.</exception>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="PersistRefException">The object referenced by the persist reference could not be retrieved.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public IModelObject RestorePersistRef(string persistRef)
		{
			if (persistRef is null)
				throw new ArgumentNullException(nameof(persistRef));
			// Each byte takes two hex characters, so "0AFF" becomes { 0x0A, 0xFF }. An odd length
			// cannot split evenly and is rejected before any parsing.
			if ((persistRef.Length % 2) != 0)
				throw new FormatException(Resources.InternalStrings.PersistRefInvalidFormat);
			// Convert the persist reference to an array of bytes.
			byte[] apiRef;
			int n = persistRef.Length / 2;
			apiRef = new byte[n];
			for (int i = 0; i != n; i++)
			{
				string s = persistRef.Substring(i * 2, 2);
				// AllowHexSpecifier parses the pair without a 0x prefix and accepts either letter
				// case. A non-hex character throws FormatException, which matches the documented
				// contract.
				apiRef[i] = byte.Parse(s, NumberStyles.AllowHexSpecifier);
			}
			var apiExtension = GetExtension();
			// Get the SolidWorks object.
			try
			{
				// Get the object.
				// If this fails, update the assembly's structure and retry.
				object RestoreObject(out SwConst.swPersistReferencedObjectStates_e error)
				{
					var apiObject = apiExtension.GetObjectByPersistReference3(apiRef, out int e);
					error = (SwConst.swPersistReferencedObjectStates_e)e;
					return apiObject;
				}
				// PersistRefException receives true only when the last attempt reports the
				// Suppressed state; every other failure passes false.
				var apiObject = RestoreObject(out var error);
				if (apiObject == null)
				{
					if (this is AssemblyDoc assembly)
					{
						assembly.GetComponents(true);
						apiObject = RestoreObject(out error);
						if (apiObject == null)
							throw new PersistRefException(error == SwConst.swPersistReferencedObjectStates_e.swPersistReferencedObject_Suppressed);
					}
					else
					{
						throw new PersistRefException(error == SwConst.swPersistReferencedObjectStates_e.swPersistReferencedObject_Suppressed);
					}
				}
				// Return it now.
				return new SwObject(apiObject, this) { ThrowUnsupported = true }.GetObject() as ModelObject;
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="InvalidOperationException">The file is read-only.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public void Save()
		{
			// The path is checked first, so an unnamed model fails with InvalidOperationException
			// before its selections are cleared.
			var apiPath = GetPath();
			if (apiPath is null)
				throw new InvalidOperationException(Resources.InternalStrings.ModelFileNoName);
			try
			{
				ApiModelDoc.ClearSelection2(true);
				int errors = 0;
				int warnings = 0;
				if (!ApiModelDoc.Save3(1, ref errors, ref warnings))
				{
					// Save errors are bit flags. Read-only is tested before the lock flag, so when
					// both are set the read-only error wins. Any other combination is reported
					// with its raw number.
					var error = (SwConst.swFileSaveError_e)errors;
					if (error.HasFlag(SwConst.swFileSaveError_e.swReadOnlySaveError))
					{
						throw new InvalidOperationException(Resources.InternalStrings.ModelFileReadOnly);
					}
					else if (error.HasFlag(SwConst.swFileSaveError_e.swFileLockError))
					{
						throw new ModelFileException(apiPath.FullName, Resources.InternalStrings.ModelFileLocked);
					}
					else
					{
						throw new CadCallException(ApiModelDoc.GetFullMemberName(nameof(SwDoc.Save3)),
							errors.ToString(CultureInfo.InvariantCulture));
					}
				}
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		/// <exception cref="ArgumentNullException"><paramref name="file"/> is <see langword="null"/>.</exception>
		/// <exception cref="ModelFileException"><paramref name="file"/> can't be written to due to its name.</exception>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public void SaveAs(FileInfo file, bool copy = false)
		{
			if (file is null)
				throw new ArgumentNullException(nameof(file));
			var apiPath = GetPath();
			// Without copy, a matching file name is rejected whatever the folder. With copy, only
			// the same folder is rejected. For example, saving x.sldprt as x.sldprt into another
			// folder fails here without copy and passes this check with it.
			if (apiPath != null && file.Name.Equals(apiPath.Name, StringComparison.OrdinalIgnoreCase))
			{
				if (copy)
				{
					if (file.DirectoryName.Equals(apiPath.DirectoryName, StringComparison.OrdinalIgnoreCase))
					{
						throw new ModelFileException(file.FullName, "The model file can't be copied over its original.");
					}
				}
				else
				{
					throw new ModelFileException(file.Name, "The model file can't be saved using the same file name.");
				}
			}
			try
			{
				ApiModelDoc.ClearSelection2(true);
				// Silent and SaveReferenced are always set. Copy is added only when copy is true.
				var saveOptions = SwConst.swSaveAsOptions_e.swSaveAsOptions_Silent | SwConst.swSaveAsOptions_e.swSaveAsOptions_SaveReferenced;
				if (copy)
					saveOptions |= SwConst.swSaveAsOptions_e.swSaveAsOptions_Copy;
				int errors = 0;
				int warnings = 0;
				if (!ApiModelDoc.Extension.SaveAs(file.FullName, 0, (int)saveOptions, null, ref errors, ref warnings))
				{
					throw new CadCallException(ApiModelDoc.Extension.GetFullMemberName(nameof(ApiModelDoc.Extension.SaveAs)),
						errors.ToString(CultureInfo.InvariantCulture));
				}
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		/// <exception cref="ArgumentNullException"><paramref name="colorProperties"/> is <see langword="null"/>.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public void SetColorProperties(ColorProperties colorProperties)
		{
			if (colorProperties is null)
				throw new ArgumentNullException(nameof(colorProperties));
			try
			{
				var converter = new SwColorProperties(colorProperties);
				ApiModelDoc.MaterialPropertyValues = converter.GetApiColor();
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			// Anything that is not an IModel becomes null through the as-cast and compares
			// unequal.
			return Equals(obj as IModel);
		}

		/// <inheritdoc/>
		public override int GetHashCode()
		{
			// Hashing the wrapped document keeps GetHashCode consistent with Equals, so wrappers
			// of one document land in the same bucket.
			return ApiModelDoc.GetHashCode();
		}

		/// <inheritdoc/>
		public override string ToString()
		{
			string title;
			try
			{
				// ToString never throws on a COM failure: a null or failing title prints as an
				// empty title.
				title = ApiModelDoc.GetTitle() ?? string.Empty;
			}
			catch (ExternalException)
			{
				title = string.Empty;
			}
			return string.Format(Resources.InternalStrings.ModelWithTitle, title);
		}

		/// <summary>
		/// Retrieves the model's mass properties.
		/// </summary>
		/// <returns>The model's mass properties or <see langword="null"/>, if the model contains no solid objects.</returns>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public IMassProperties GetMassProperties()
		{
			try
			{
				// Get the object.
				var apiExtension = ApiModelDoc.Extension;
				var apiProps = (double[])apiExtension.GetMassProperties2(1, out int status, false);
				var conv = (SwConst.swMassPropertiesStatus_e)status;
				// OK returns the data and NoBody returns null, as documented. Any other status
				// throws.
				if (conv == SwConst.swMassPropertiesStatus_e.swMassPropertiesStatus_OK)
				{
					return new MassProperties(apiProps);
				}
				else if (conv == SwConst.swMassPropertiesStatus_e.swMassPropertiesStatus_NoBody)
				{
					return null;
				}
				else
				{
					throw new CadCallException(apiExtension.GetFullMemberName(nameof(apiExtension.GetMassProperties2)));
				}
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Gets the model's unit of length.
		/// </summary>
		/// <returns>The unit of length.</returns>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public Enums.LengthUnit GetLengthUnit()
		{
			try
			{
				var apiLengthUnit = (SwConst.swLengthUnit_e)ApiModelDoc.LengthUnit;
				// Undefined unit values throw CadCallException before the switch. A defined unit
				// with no case below reaches the default branch.
				if (!Enum.IsDefined(typeof(SwConst.swLengthUnit_e), apiLengthUnit))
					throw new CadCallException(ApiModelDoc.GetFullMemberName(nameof(ApiModelDoc.LengthUnit)), apiLengthUnit.ToString());
				Enums.LengthUnit lengthUnit;
				switch (apiLengthUnit)
				{
					case SwConst.swLengthUnit_e.swANGSTROM:
						lengthUnit = Enums.LengthUnit.Angstrom;
						break;
					case SwConst.swLengthUnit_e.swCM:
						lengthUnit = Enums.LengthUnit.Zenti;
						break;
					case SwConst.swLengthUnit_e.swFEET:
						lengthUnit = Enums.LengthUnit.Feet;
						break;
					case SwConst.swLengthUnit_e.swFEETINCHES:
						lengthUnit = Enums.LengthUnit.FeetFractInch;
						break;
					case SwConst.swLengthUnit_e.swINCHES:
						lengthUnit = Enums.LengthUnit.Inch;
						break;
					case SwConst.swLengthUnit_e.swMETER:
						lengthUnit = Enums.LengthUnit.Meter;
						break;
					case SwConst.swLengthUnit_e.swMICRON:
						lengthUnit = Enums.LengthUnit.Micro;
						break;
					case SwConst.swLengthUnit_e.swMIL:
						lengthUnit = Enums.LengthUnit.Mil;
						break;
					case SwConst.swLengthUnit_e.swMM:
						lengthUnit = Enums.LengthUnit.Milli;
						break;
					case SwConst.swLengthUnit_e.swNANOMETER:
						lengthUnit = Enums.LengthUnit.Nanometer;
						break;
					case SwConst.swLengthUnit_e.swUIN:
						lengthUnit = Enums.LengthUnit.Micro_Inch;
						break;
					default:
						throw new Exception("Invalid enum value.");
				}
				return lengthUnit;
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Adds a reference plane through three specified points.
		/// </summary>
		/// <param name="point1">The first point.</param>
		/// <param name="point2">The second point.</param>
		/// <param name="point3">The third point.</param>
		/// <returns>A plane object.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="point1"/> is <see langword="null"/>.
		/// -or- <paramref name="point2"/> is <see langword="null"/>.
		/// -or- <paramref name="point3"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentException"><paramref name="point1"/> and <paramref name="point2"/> overlap.
		/// -or- <paramref name="point2"/> and <paramref name="point3"/> overlap.</exception>
		/// <exception cref="ModelContextException">The model is not the active model in the SolidWorks instance.
		/// -or- The points are not members of this model.</exception>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		/// <exception cref="CadInteropException">An interop error occurred.</exception>
		public IPlane AddPlane(ISketchPoint point1, ISketchPoint point2, ISketchPoint point3)
		{
			if (point1 is null)
				throw new ArgumentNullException(nameof(point1));
			if (point2 is null)
				throw new ArgumentNullException(nameof(point2));
			if (point3 is null)
				throw new ArgumentNullException(nameof(point3));
			Point p2 = point2.GetLocalPoint();
			// p2 is read once and shared by both comparisons. Overlap is judged on the points'
			// local coordinates.
			if (point1.GetLocalPoint().EqualsRoughly(p2))
				throw new ArgumentException("The first and second points overlap.");
			if (p2.EqualsRoughly(point3.GetLocalPoint()))
				throw new ArgumentException("The second and third points overlap.");
			// The point checks run before the active-model check, so null or overlapping points
			// are reported even on a non-active model.
			if (!IsActive())
				throw new ModelContextException(GetTitle(), Instance.GetActiveModel()?.GetTitle());
			// Clearing first ensures only the three points are selected when InsertRefPlane runs,
			// so the selection calls must stay before it.
			ClearSelections();
			((SketchPoint)point1).Select(0, true);
			((SketchPoint)point2).Select(1, true);
			((SketchPoint)point3).Select(2, true);
			const int mark = 4;
			var apiFeatureManager = GetFeatureManager();
			try
			{
				var apiPlane = (SolidWorks.Interop.sldworks.RefPlane)apiFeatureManager.InsertRefPlane(mark, 0, mark, 0, mark, 0);
				if (apiPlane is null)
					throw new CadCallException(nameof(apiFeatureManager.InsertRefPlane));
				return new RefPlane(apiPlane, this);
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Gets the active configuration of this model.
		/// </summary>
		/// <returns>A configuration object.</returns>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		public IConfiguration GetActiveConfiguration()
		{
			var apiConfigurationManager = ApiModelDoc.ConfigurationManager;
			if (apiConfigurationManager is null)
				throw new CadCallException(nameof(ApiModelDoc.ConfigurationManager));
			var apiConfiguration = apiConfigurationManager.ActiveConfiguration;
			if (apiConfiguration is null)
				throw new CadCallException(nameof(apiConfigurationManager.ActiveConfiguration));
			return new Configuration(apiConfiguration, Instance);
		}

		/// <summary>
		/// Gets all configurations of this model.
		/// </summary>
		/// <returns>A list of configurations. May be empty.</returns>
		/// <exception cref="CadCallException">A call into the native CAD system failed.</exception>
		public IEnumerable<IConfiguration> GetConfigurations()
		{
			// A null or non-array result from GetConfigurationNames counts as no configurations
			// and gives an empty list.
			var apiNames = ApiModelDoc.GetConfigurationNames() as object[] ?? Array.Empty<object>();
			var list = new List<IConfiguration>();
			// foreach casts each element to string. A configuration that cannot be fetched by its
			// name throws instead of being skipped.
			foreach (string name in apiNames)
			{
				var apiConfiguration = (SolidWorks.Interop.sldworks.Configuration)ApiModelDoc.GetConfigurationByName(name);
				if (apiConfiguration is null)
					throw new CadCallException(nameof(ApiModelDoc.GetConfigurationByName), string.Format("Name = {0}", name ?? "<NULL>"));
				list.Add(new Configuration(apiConfiguration, Instance));
			}
			return list;
		}
	}
}
