using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Interfaces;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.Linq;
using Edge = Zenledex.Core.Wrapper.Entities.Edge;
using Face = Zenledex.Core.Wrapper.Entities.Face;
using Feature = Zenledex.Core.Wrapper.Entities.Feature;

namespace Zenledex.Core.Wrapper
{
    /// <inheritdoc/>
    public sealed class Component : IWrapper, IHasConverter<Component>, ISelectable, IEquatable<Component>
    {
        /// <summary>
        /// The converter associated with this wrapped type.
        /// </summary>
        internal static IConverter<Component> Converter { get; } = new WrapperConverter<Component2, Component>();

        /// <summary>
        /// Gets the Component2 object.
        /// </summary>
        public Component2 SwComponent { get; private set; }

        /// <summary>
        /// The setter casts, so assigning anything other than a Component2 throws
        /// InvalidCastException.
        /// </summary>
        object IWrapper.Data
        {
            get => this.SwComponent;
            set => this.SwComponent = (Component2)value;
        }

        IConverter<Component> IHasConverter<Component>.GetConverter()
        {
            return Converter;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the transform.
        /// </summary>
        /// <value>
        /// The transform.
        /// </value>
        public Matrix Transform
        {
            get => MathInterop.ToMatrix(this.SwComponent.Transform2);
            set => this.SwComponent.Transform2 = value.ToMathTransform();
        }

        /// <summary>
        /// Gets the coordinates.
        /// </summary>
        /// <value>
        /// The coordinates.
        /// </value>
        public CoordinateSystem Coords
        {
            get
            {
                // Recomputed from the current transform on every read.
                return this.Transform.GetCoordinateSystem();
            }
        }

        /// <summary>
        /// Gets the solving status.
        /// </summary>
        /// <value>
        /// The solving status.
        /// </value>
        public int Solving
        {
            get
            {
                return this.SwComponent.Solving;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this component is excluded from the bill of material.
        /// </summary>
        /// <value>
        /// <c>true</c> if [exclude from bom]; otherwise, <c>false</c>.
        /// </value>
        public bool ExcludeFromBoM
        {
            get
            {
                return this.SwComponent.ExcludeFromBOM;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this component is virtual.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is virtual; otherwise, <c>false</c>.
        /// </value>
        public bool IsVirtual
        {
            get
            {
                return this.SwComponent.IsVirtual;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this component is an assembly.
        /// </summary>
        /// <value>
        /// <c>true</c> if this component is an assembly; otherwise, <c>false</c>.
        /// </value>
        public bool IsAssembly
        {
            get
            {
                // True only when Solving is non-negative and this component has no feature with
                // this name. SeedsPattern uses the same name test on the parent to decide whether
                // to move one level up.
                return this.SwComponent.Solving >= 0 && this.GetFeatureByName("KlWCA") == null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this component is lightweight.
        /// </summary>
        /// <value><c>true</c> if this component is lightweight; otherwise, <c>false</c>.</value>
        public bool IsLightweight
        {
            get
            {
                // Both lightweight states count, so the plain and the fully lightweight variant
                // each give true.
                return this.GetSuppression() == swComponentSuppressionState_e.swComponentLightweight ||
                       this.GetSuppression() == swComponentSuppressionState_e.swComponentFullyLightweight;
            }
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int ID
        {
            get
            {
                return this.SwComponent.GetID();
            }
        }

        /// <summary>
        /// Gets the raw material property values.
        /// </summary>
        /// <value>
        /// The raw material property values.
        /// </value>
        public double[] RawMaterialPropertyValues
        {
            get
            {
                return this.SwComponent.MaterialPropertyValues;
            }
        }

        /// <summary>
        /// Performs an explicit conversion from <see cref="Component"/> to <see cref="Feature"/>.
        /// </summary>
        /// <param name="comp">The component.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static explicit operator Feature(Component comp)
        {
            var parent = comp.GetParent();
            // The component's feature lives in its parent's document, so the lookup goes there.
            // With no parent, or a parent whose Solving value is negative, the active assembly is
            // searched instead.
            AssemblyDoc parentDoc = (parent != null && parent.Solving >= 0) ? comp.GetParent().GetModelDoc().ToAssemblyDoc() : Solidworks.ActiveAssembly;
            // Only the last '/' segment names the feature inside that document, e.g.
            // "Sub-1/Bolt-1" is looked up as "Bolt-1".
            var compName = comp.Name.Split('/').Last();
            return parentDoc.GetFeatureByName(compName);
        }

        /// <summary>
        /// Gets the weight.
        /// </summary>
        /// <value>
        /// The weight.
        /// </value>
        public double Weight
        {
            get
            {
                ModelDoc doc = this.GetModelDoc();
                return doc.Extension.GetMassProperties2(1, out int _, false)[5];
            }
        }

        /// <summary>
        /// Gets the volume.
        /// </summary>
        /// <value>
        /// The volume.
        /// </value>
        public double Volume
        {
            get
            {
                ModelDoc doc = this.GetModelDoc();
                return doc.Extension.GetMassProperties2(1, out int _, false)[3];
            }
        }

        /// <summary>
        /// Gets or sets the name of the component.
        /// </summary>
        public string Name
        {
            get => this.SwComponent.Name2;
            set => this.SwComponent.Name2 = value;
        }

        /// <inheritdoc/>
        public string GetSelectionName()
        {
            return this.SwComponent.GetSelectByIDString();
        }

        /// <summary>
        /// Gets the name of the component without the configuration.
        /// </summary>
        public string ShortName
        {
            get => Name.Split('/').Last().Split('^')[0];
        }

        /// <summary>
        /// Gets a value indicating whether this component is hidden or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this component is hidden.
        /// </value>
        public swComponentVisibilityState_e Visible
        {
            get => (swComponentVisibilityState_e)this.SwComponent.Visible;
            set => this.SwComponent.Visible = (int)value;
        }

        /// <summary>
        /// Gets the parent component.
        /// </summary>
        /// <returns>The parent component, if available. <c>null</c> if not.</returns>
        public Component GetParent()
        {
            return Converter.Convert(this.SwComponent.GetParent());
        }

        /// <summary>
        /// Gets the children of the component.
        /// </summary>
        /// <param name="recursive">Whether it should return all children recursively.</param>
        /// <returns>The child components.</returns>
        public Component[] GetChildren(bool recursive = false)
        {

            // The API returns null rather than an empty array when there are no children, so null
            // becomes an empty list here.
            var directChildren = ((object[])(this.SwComponent.GetChildren() ?? Array.Empty<object>())).
                Select(x => Converter.Convert(x));
            if (recursive)
            {
                // Order is all direct children first, then each child's descendants in turn.
                // Example: A has B and C, and B has D, so A.GetChildren(true) gives B, C, D.
                return directChildren
                    .Select(c => c.GetChildren(true))
                    .Aggregate(directChildren, (acc, next) => acc.Concat(next))
                    .ToArray();
            }

            return directChildren.ToArray();
        }

        /// <summary>
        /// Gets the directly inserted children that are part documents.
        /// </summary>
        /// <param name="recursive">Whether it should return all children recursively.</param>
        /// <returns>The components satisfying described range.</returns>
        public Component[] GetChildParts(bool recursive)
        {
            bool CheckDocType(Component component)
            {
                // A child whose model document is null is treated as swDocNONE and left out, so it
                // never counts as a part.
                return (component.GetModelDoc()?.GetDocumentType() ?? swDocumentTypes_e.swDocNONE) == swDocumentTypes_e.swDocPART;
            }
            return GetChildren(recursive).Where(CheckDocType).ToArray();
        }

        /// <summary>
        /// Gets the child component by its local name.
        /// </summary>
        /// <param name="name">The local name of the child.</param>
        /// <returns>The component if found. <c>null</c> otherwise.</returns>
        public Component GetChildComponentByLocalName(string name)
        {
            // The name is a path relative to this component, with one '/' segment per level. Each
            // level is matched against the full name built so far. Example: with this.Name "Sub-1"
            // and name "Part-2/Bolt-1", it first looks for "Sub-1/Part-2" among the direct
            // children, then for "Sub-1/Part-2/Bolt-1" among that child's children.
            var names = name.Split('/');

            var current = new System.Text.StringBuilder();
            current.Append(this.Name);
            var retVal = this;
            for (int i = 0; i != names.Length; ++i)
            {
                current.Append('/');
                current.Append(names[i]);
                var currentName = current.ToString();

                // Only direct children are searched at each level, and the comparison ignores
                // case. The first match wins if names repeat.
                retVal = retVal.GetChildren(false)
                    .FirstOrDefault(c => c.Name.Equals(currentName, StringComparison.OrdinalIgnoreCase));

                if (retVal is null)
                    return null;
            }
            return retVal;
        }

        /// <summary>
        /// Makes the component virtual.
        /// </summary>
        /// <param name="makeChildrenVirtual">if set to <c>true</c> the children will be converted to virtual ones.</param>
        /// <param name="editParentPermitted">If set to <c>true</c>, this function will be allowed to switch to the parent assembly to make the component virtual.
        /// Else only components of the currently edited body will be succeed.</param>
        /// <returns>
        /// True if the component could be converted to virtual, False if not.
        /// </returns>
        public bool MakeVirtual(bool makeChildrenVirtual = true, bool editParentPermitted = true)
        {
            // Making a nested component virtual goes through its parent assembly. The parent is
            // selected, made the edit target, and the selection is cleared before MakeVirtual2
            // runs. Selecting has to come before EditAssembly, which acts on the current
            // selection.
            if (editParentPermitted && this.GetParent() != null)
            {
                var selectData = SelectionManager.CreateSelectData(SelectionManager.TempSelectionMark);
                var asm = Solidworks.ActiveAssembly;
                // SelectStrict throws when the parent cannot be selected, so that case ends in an
                // exception rather than a false return.
                this.GetParent().SelectStrict(false, selectData);
                asm.EditAssembly();
                SelectionManager.ClearSelection();
                bool assemblyEditRet = this.SwComponent.MakeVirtual2(makeChildrenVirtual);
                // Returns editing to the top-level assembly whatever MakeVirtual2 returned.
                asm.EditActiveAssembly();

                return assemblyEditRet;
            }
            // Top-level components, or calls that may not switch the edit target, are converted in
            // the current edit context only.
            return this.SwComponent.MakeVirtual2(makeChildrenVirtual);
        }

        /// <summary>
        /// Makes the component virtual.
        /// </summary>
        /// <param name="makeChildrenVirtual">if set to <c>true</c> the children will be converted to virtual ones.</param>
        /// <exception cref="LoggedException">Could not make component virtual. (context)</exception>
        public void MakeVirtualStrict(bool makeChildrenVirtual = true)
        {
            // Always allows switching to the parent assembly, since MakeVirtual is called with its
            // default editParentPermitted.
            if (!this.MakeVirtual(makeChildrenVirtual))
            {
                throw new LoggedException(GenericErrorHandling.BuildExceptionMessage(
                    "Could not make component virtual.",
                    ("Name", this.Name),
                    (nameof(makeChildrenVirtual), makeChildrenVirtual)));
            }
        }

        /// <summary>
        /// Gets the model document.
        /// </summary>
        /// <returns>The model document.</returns>
        public ModelDoc GetModelDoc()
        {
            return ModelDoc.Converter.Convert(this.SwComponent.GetModelDoc2() as ModelDoc2);
        }

        /// <summary>
        /// Saves the virtual component.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>True if saving was successfull, False if not.</returns>
        public bool SaveVirtualComponent(string path)
        {
            return this.SwComponent.SaveVirtualComponent(path);
        }

        /// <summary>
        /// Determines whether this instance is fixed.
        /// </summary>
        /// <returns><c>true</c> if this instance is fixed; otherwise, <c>false</c>.</returns>
        public bool IsFixed()
        {
            return this.SwComponent.IsFixed();
        }

        /// <summary>
        /// Gets the body of component if there is one.
        /// </summary>
        /// <returns> The body.</returns>
        public Body GetBody()
        {
            return Body.Converter.Convert(this.SwComponent.GetBody() as Body2);
        }

        /// <summary>
        /// Determines whether the component is a pattern instance.
        /// </summary>
        /// <returns>True if the component is a pattern instance, false if not.</returns>
        public bool IsPatternInstance()
        {
            return this.SwComponent.IsPatternInstance();
        }

        /// <summary>
        /// Gets the bodies of the component.
        /// </summary>
        /// <returns>The bodies corresponding to the component.</returns>
        public Body[] GetBodies()
        {
            // Only solid bodies are returned. A null result from the API becomes an empty array.
            return ((object[])(this.SwComponent.GetBodies3((int)swBodyType_e.swSolidBody, out _) ?? Array.Empty<object>()))
                .Select(b => SwConverter.Convert<Body>(b)).ToArray();
        }

        /// <summary>
        /// Gets the bodies of the component if it is a part.
        /// </summary>
        /// <returns>The bodies corresponding to the component.</returns>
        public Body[] GetBodiesInPartContext()
        {
            // Assemblies give an empty array. For parts the bodies come from the part document
            // itself rather than through the component, unlike GetBodies.
            if (this.IsAssembly)
            {
                return new Body[0];
            }
            return this.GetModelDoc().ToPartDoc().GetBodies(swBodyType_e.swSolidBody, false).ToArray();
        }

        /// <summary>
        /// Gets the name of the child by the identifier.
        /// </summary>
        /// <returns>
        /// The name of the identifier.
        /// </returns>
        public string GetSelectByIDString()
        {
            return this.SwComponent.GetSelectByIDString();
        }

        /// <summary>
        /// Returns box points ([xmin, ymin, zmin, xmax, ymax, zmax]) of a component or its geometry object
        /// as a bounding box, i.e. the smallest box aligned to the x, y, and z axes that contains the component.
        /// Working point of view specifies the part or component in an assembly.
        /// </summary>
        /// <param name="includeRefPlanes">True to include, false to not include reference planes.</param>
        /// <param name="includeSketches">True to include, false to not include sketches.</param>
        /// <returns>The bounding box of the component.</returns>
        public (Point lowerBounds, Point upperBounds) GetBox(bool includeRefPlanes, bool includeSketches)
        {
            // The result is six values in the order lower x, y, z, then upper x, y, z. Example:
            // [0, 0, 0, 0.1, 0.2, 0.3] gives lower (0, 0, 0) and upper (0.1, 0.2, 0.3).
            dynamic res = this.SwComponent.GetBox(includeRefPlanes, includeSketches);
            if (res != null)
            {
                double[] vals = res;

                return (new Point(vals[0], vals[1], vals[2]), new Point(vals[3], vals[4], vals[5]));
            }

            // A null result gives two zero points, which a caller cannot tell apart from a box
            // collapsed at the origin.
            return (Point.Zero, Point.Zero);
        }

        /// <summary>
        /// Selects the specified component.
        /// </summary>
        /// <param name="append">if set to <c>true</c> selection will be appended.</param>
        /// <param name="selectData">The select data.</param>
        /// <returns>True if selected, false if not.</returns>
        public bool Select(bool append, SelectData selectData)
        {
            return this.SwComponent.Select4(append, selectData?.selectData, false);
        }

        /// <summary>
        /// Selects the Component strictly.
        /// </summary>
        /// <param name="append">If true the currently selected entities will still be selected.</param>
        /// <param name="selectData">The selectData.</param>
        /// <exception cref="SolidworksException">
        /// Could not select Component
        /// {context}
        /// </exception>
        public void SelectStrict(bool append = false, SelectData selectData = null)
        {
            if (!this.Select(append, selectData))
            {
                throw new SolidworksException(GenericErrorHandling.BuildExceptionMessage("Could not select Component", ("Name", this.Name)));
            }
        }

        /// <summary>
        /// Determines whether this instance is suppressed.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is suppressed; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSuppressed()
        {
            return this.SwComponent.IsSuppressed();
        }

        /// <summary>
        /// Gets the feature by its name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The feature with the provided name. <c>null</c> if no feature with that name exists.</returns>
        public Feature GetFeatureByName(string name)
        {
            return Feature.Converter.Convert(this.SwComponent.FeatureByName(name));
        }

        /// <summary>
        /// Gets the specific feature by its name.
        /// </summary>
        /// <typeparam name="T">A wrapped specific feature type.</typeparam>
        /// <param name="name">The name.</param>
        /// <returns>The specific feature as specified type.</returns>
        public T GetSpecificFeatureByName<T>(string name)
            where T : class, IHasConverter<T>, new()
        {
            var feat = this.GetFeatureByName(name);
            return feat?.GetAsSpecificFeature<T>();
        }

        /// <summary>
        /// Gets all features by feature type name. For a full list check https://help.solidworks.com/2019/English/api/sldworksapiprogguide/Overview/Features_Overview.htm.
        /// </summary>
        /// <param name="typeName">The QICKFEATURE.</param>
        /// <returns>All features corresponding to the input.</returns>
        public List<Feature> GetFeaturesByType(string typeName)
        {
            if (typeName is null)
            {
                throw new ArgumentNullException(nameof(typeName));
            }

            return this.GetFeatures()
                .Where(f => f.GetTypeName().Equals(typeName, StringComparison.Ordinal))
                .ToList();
        }

        /// <summary>
        /// Gets all features of the component.
        /// </summary>
        /// <returns> All features of the component.</returns>
        public List<Feature> GetFeatures()
        {
            List<Feature> features = new List<Feature>();
            // Walks the feature chain from the first feature until GetNextFeature yields null.
            for (var feat = Feature.Converter.Convert(this.SwComponent.FirstFeature()); feat is not null; feat = feat.GetNextFeature())
            {
                features.Add(feat);
            }
            return features;
        }

        /// <summary>
        /// Extracts the sheet metal features.
        /// </summary>
        /// <returns> All sheet metal features.</returns>
        public IEnumerable<Feature> GetSheetMetalFeatures()
        {
            // With no sheet metal folder, or a folder that returns null, the result is empty
            // rather than null.
            var sheetmetal = this.GetModelDoc().GetFeatureManager().GetSheetMetalFolder();
            if (sheetmetal == null)
            {
                return Array.Empty<Feature>();
            }

            SheetMetalFolder sheetData = sheetmetal.GetSpecificFeature();
            object[] metals = sheetData.GetSheetMetals();

            // Elements that are not features become null entries, because of the 'as' cast.
            return metals?.Select(m => Feature.Converter.Convert(m as SolidWorks.Interop.sldworks.Feature)) ?? Array.Empty<Feature>();
        }

        /// <summary>
        /// Extracts the flat pattern features.
        /// </summary>
        /// <returns> All flat pattern features.</returns>
        public IEnumerable<Feature> GetFlatPatternFeatures()
        {
            var flatpattern = this.GetModelDoc().GetFeatureManager().GetFlatPatternFolder();
            if (flatpattern == null)
            {
                return Array.Empty<Feature>();
            }

            SolidWorks.Interop.sldworks.FlatPatternFolder flatData = flatpattern.GetSpecificFeature();
            object[] patterns = flatData.GetFlatPatterns();

            // Only the empty case is a materialized list. Otherwise the sequence is converted
            // again on each enumeration.
            return patterns == null || patterns.Length == 0 ?
                new List<Feature>() :
                patterns.Select(p => Feature.Converter.Convert((SolidWorks.Interop.sldworks.Feature)p));
        }

        /// <summary>
        /// Extracts the extrusion features.
        /// </summary>
        /// <returns> All extrusion features.</returns>
        public IEnumerable<Feature> GetExtrusionFeatures()
        {
            // GetFeatures runs now, but the type filter runs lazily on each enumeration.
            return this.GetFeatures().Where(feat => Feature.ExtrudeTypes.Contains(feat.GetTypeName()));
        }

        /// <summary>
        /// Gets the full path name of the assembly.
        /// </summary>
        /// <returns>The full path name of the assembly.</returns>
        public string GetPathName()
        {
            return this.SwComponent.GetPathName();
        }

        /// <summary>
        /// Gets a value indicating whether the component is rooted or not.
        /// </summary>
        /// <returns>True if component is root, false if not.</returns>
        public bool IsRoot()
        {
            return this.SwComponent.IsRoot();
        }

        /// <summary>
        /// Sets the new transform in the edited body
        /// </summary>
        /// <param name="transform">The transform.</param>
        public void SetTransformInEditTarget(Matrix transform)
        {
            // The transform is taken as given when the edit target is the root. Otherwise it is
            // made relative to the edit target. Example with pure translations: edit target at +10
            // in x and a requested +15 in x leave the component stored at +5 in x.
            var activeComp = Solidworks.ActiveAssembly.GetEditTargetComponent();
            if (activeComp.IsRoot())
            {
                this.Transform = transform;
                return;
            }
            var inversedEditTargetTransform = activeComp.Transform.Invert();
            this.Transform = transform.Multiply(inversedEditTargetTransform);
        }

        /// <summary>
        /// Gets mates which involves specificented component in an assembly.
        /// </summary>
        /// <returns> Set of involved Mates.</returns>
        public IEnumerable<Mate> GetMates()
        {
            object[] mates = this.SwComponent.GetMates() ?? Array.Empty<object>();
            return Mate.Converter.Convert(mates);
        }

        /// <summary>
        /// Highlight the component in red.
        /// </summary>
        public void HighlightPart()
        {
            this.HighlightPart(1, 0, 0);
        }

        /// <summary>
        /// Highlight the component in the specified color (range [0...1]).
        /// </summary>
        public void HighlightPart(double red, double green, double blue)
        {
            // Each channel must lie in [0, 1] with both ends allowed. The checks come before any
            // model access, so a bad value changes nothing.
            if (red < 0 || red > 1)
                throw new ArgumentOutOfRangeException(nameof(red));
            if (green < 0 || green > 1)
                throw new ArgumentOutOfRangeException(nameof(green));
            if (blue < 0 || blue > 1)
                throw new ArgumentOutOfRangeException(nameof(blue));

            var model = GetModelDoc();
            // Only parts are accepted, because the starting values are read from a PartDoc.
            if (model.GetDocumentType() != swDocumentTypes_e.swDocPART)
                throw new InvalidOperationException("The component must be a part.");

            // Starts from the part's own material values so that every entry except the colour is
            // kept. The result is applied to this component, not to the part.
            var mpv = ((PartDoc)model).MaterialPropertyValues;
            mpv.Red = red;
            mpv.Green = green;
            mpv.Blue = blue;

            // Replaces any material values already set on the component.
            SetMaterialPropertyValues(mpv);
        }

        /// <summary>
        /// Get the material properties values of the component, all values are NaN if no material properties are defined.
        /// </summary>
        public MaterialPropertyValues? GetMaterialPropertyValues()
        {
            double[] values = SwComponent.MaterialPropertyValues;
            // A null raw array gives null rather than a value with NaN entries.
            return values == null ? null : MaterialPropertyValues.FromRawValues(values);
        }

        /// <summary>
        /// Sets the material properties values of the component, use null to reset to default.
        /// </summary>
        public void SetMaterialPropertyValues(MaterialPropertyValues? values)
        {
            // Existing component-level values are removed first. That way passing null acts as a
            // reset, and a non-null value is applied on a cleared state.
            if (SwComponent.MaterialPropertyValues != null)
            {
                SwComponent.RemoveMaterialProperty2(1, null);
            }

            if (values.HasValue)
            {
                // Applied to the current configuration only.
                SwComponent.SetMaterialPropertyValues2(values.Value.ToRawValues(),
                    (int)swInConfigurationOpts_e.swThisConfiguration, null);
            }
        }

        /// <summary>
        /// Reset the material properties values of the component to default.
        /// </summary>
        public void RemoveMaterialProperty()
        {
            SwComponent.RemoveMaterialProperty2(2, null);
        }

        /// <summary>
        /// Determines if the component is part of a pattern
        /// </summary>
        /// <returns>True if the component is part of a pattern, false if not.</returns>
        public bool IsPartOfPattern()
        {
            // The chain runs from this component up to the top level. Each entry is turned into
            // its feature in the parent document, so every level is checked, e.g. Bolt, then Sub,
            // for a bolt inside a sub-assembly.
            var chain = new List<Component>() { this };
            var current = this.GetParent();
            while (current != null)
            {
                chain.Add(current);
                current = current.GetParent();
            }
            return chain
                .Select(comp => ((Feature)comp).GetParents().Any(feat => Feature.PatternNames.Contains(feat.GetTypeName())))
                .Aggregate(false, (acc, next) => acc | next);
        }

        /// <summary>
        /// Determines if the component seeds a pattern
        /// </summary>
        /// <returns>True if the component is a pattern seed, false if not.</returns>
        public bool SeedsPattern()
        {
            // When the parent has a feature with this name, the question is passed up to the
            // parent. This repeats until a parent without that feature is reached.
            if (this.GetParent()?.GetFeatureByName("KlWCA") != null)
            {
                return this.GetParent().SeedsPattern();
            }
            // Looks for pattern features among the children of this component's feature in its
            // parent document.
            return ((Feature)this).GetChildren().Any(feat => Feature.PatternNames.Contains(feat.GetTypeName()));
        }

        /// <summary>
        /// Tries the find entity on component.
        /// </summary>
        /// <param name="entity">The entity to find on the component.</param>
        /// <param name="entityOnComponent">The entity on the component.</param>
        /// <returns>
        /// True if the entity could be found on the component, false if not.
        /// </returns>
        public bool TryFindEntityOnComponent(EntityBase entity, out EntityBase entityOnComponent)
        {
            // Cleared first so that every false return leaves the out value null.
            entityOnComponent = null;
            switch (entity)
            {
                case Face face:
                    // Faces and edges are looked for on GetBody() only, not on all of the
                    // component's bodies.
                    entityOnComponent = this.GetBody().GetFace(face, 2);
                    return entityOnComponent != null;
                case Edge edge:
                    entityOnComponent = this.GetBody().GetEdges().FirstOrDefault(newEdge => newEdge.IsEqual(edge, 2));
                    return entityOnComponent != null;
                case Feature feat:
                    entityOnComponent = this.GetFeatureByName(feat.Name);
                    return entityOnComponent != null;
            }
            // Entity types other than face, edge and feature are never found.
            return false;
        }

        /// <summary>
        /// The suppression states of a component.
        /// </summary>
        public swComponentSuppressionState_e GetSuppression()
        {
            return (swComponentSuppressionState_e)this.SwComponent.GetSuppression();
        }

        /// <summary>
        /// Sets the suppression of a component.
        /// </summary>
        /// <param name="state">Desired suppression state.</param>
        /// <returns>True if successfull, false if not.</returns>
        public bool SetSuppression(swComponentSuppressionState_e state)
        {
            // Any result other than swSuppressionChangeOk counts as failure.
            return this.SwComponent.SetSuppression2((int)state) == (int)swSuppressionError_e.swSuppressionChangeOk;
        }

        /// <summary>
        /// Resolves the component.
        /// </summary>
        /// <param name="full">If true the component will be fully resolved, otherwise resolved.</param>
        public void Resolve(bool full = false)
        {
            // Does nothing when the component is already resolved or fully resolved. Example: a
            // resolved component stays resolved even when full is true. The result of
            // SetSuppression2 is not checked.
            var suppState = (swComponentSuppressionState_e)this.SwComponent.GetSuppression();
            if (suppState != swComponentSuppressionState_e.swComponentFullyResolved && suppState != swComponentSuppressionState_e.swComponentResolved)
            {
                var desState = full ? swComponentSuppressionState_e.swComponentFullyResolved : swComponentSuppressionState_e.swComponentResolved;
                this.SwComponent.SetSuppression2((int)desState);
            }
        }

        /// <summary>
        /// Sets the component state to resolved in case it is lightweight.
        /// </summary>
        /// <returns>True if successfull, false if not.</returns>
        public bool SetLightweightToResolved()
        {
            bool success = true;
            // Keeps the depth of the state: lightweight becomes resolved, and fully lightweight
            // becomes fully resolved. All other states are left as they are.
            switch (this.GetSuppression())
            {
                case swComponentSuppressionState_e.swComponentLightweight:
                    this.SetSuppression(swComponentSuppressionState_e.swComponentResolved);
                    break;
                case swComponentSuppressionState_e.swComponentFullyLightweight:
                    this.SetSuppression(swComponentSuppressionState_e.swComponentFullyResolved);
                    break;
            }
            return success;
        }

        /// <summary>
        /// Gets the containing folder name of the component.
        /// </summary>
        /// <returns>The name of containing folder, null if component is not contained in a folder.</returns>
        public string GetContainingFolderName()
        {
            // Top-level components are looked for in folders among the active document's features,
            // and nested ones among the parent's features.
            Component parentComp = this.GetParent();
            List<Feature> folders = null;
            if (parentComp == null)
            {
                folders = new List<Feature>();
                for (var feat = Solidworks.ActiveDoc.FirstFeature(); feat is not null; feat = feat.GetNextFeature())
                {
                    if (feat.GetTypeName() == "FtrFolder")
                    {
                        folders.Add(feat);
                    }
                }
            }
            else
            {
                folders = this
                    .GetParent()
                    .GetFeatures()
                    .Where(f => f.GetTypeName() == "FtrFolder")
                    .ToList();
            }
            string folderName = null;
            foreach (var folder in folders)
            {
                // The last '/' segment of the component's Name must equal a feature name in the
                // folder exactly, with case counted. The first folder that matches wins.
                if (folder.GetAsSpecificFeature<FeatureFolder>()
                    .GetFeatures()
                    .Select(f => f.Name)
                    .Contains(this.Name.Split('/').Last()))
                {
                    folderName = folder.Name;
                    break;
                }
            }
            return folderName;
        }

        /// <summary>
        /// Gets the corresponding component of the input in this component context.
        /// </summary>
        /// <typeparam name="T">Type corresponding to input.</typeparam>
        /// <param name="input">The input item.</param>
        /// <returns>The component in context of this component.</returns>
        public T GetCorresponding<T>(T input) where T : class, IWrapper, IHasConverter<T>
        {
            // The input's raw object is mapped into this component's context. The result is
            // wrapped with the input's own converter, so the returned wrapper has the same type as
            // the input.
            object result = this.SwComponent.GetCorresponding(input.Data);
            return input.GetConverter().Convert(result);
        }

        /// <summary>
        /// Sets the visibility of this component in display states.
        /// </summary>
        /// <param name="visibilityState">State of the visibility.</param>
        /// <param name="options">The swDisplayStateOpts_e.</param>
        /// <param name="displayStateNames">The name of the display state.</param>
        public bool SetVisibilityInDisplayStates(swComponentVisibilityState_e visibilityState, swDisplayStateOpts_e options, params string[] displayStateNames)
        {
            return this.SwComponent.SetVisibilityInAsmDisplayStates((int)visibilityState, (int)options, displayStateNames);
        }

        public static bool SetSelectedComponentTransparent(bool transparent)
        {
            // Acts on whatever is currently selected in the active document, not on a given
            // component. The cast throws when the active document is not an assembly.
            return ((AssemblyDoc)Solidworks.ActiveDoc).SetSelectedComponentsTransparent(transparent);
        }

        /// <summary>
        /// Set the configuration that this component references.
        /// </summary>
        public void SetConfiguration(string ConfigName)
        {
            SwComponent.ReferencedConfiguration = ConfigName;
        }

        /// <summary>
        /// Get the configuration that this component references.
        /// </summary>
        public string GetConfiguration()
        {
            return SwComponent.ReferencedConfiguration;
        }

        /// <summary>
        /// get the amount of configurations that are in this component.
        /// </summary>
        public int GetConfigurationCount()
        {
            return GetModelDoc().GetConfigurationCount();
        }

        /// <summary>
        /// To change the displayed units of this component.
        /// </summary>
        public void ChangeComponentUnits(swUnitSystem_e system)
        {
            // The preference is set on the referenced model document, so every component that uses
            // that document shows the change.
            GetModelDoc().Extension.SetUserPreferenceInteger(263, (int)swUserPreferenceOption_e.swDetailingNoOptionSpecified, (int)system);
        }

        /// <summary>
        /// Sets the absolute transformation of this component with respect to the root space.
        /// The components must be inside an activated sub assembly and must have the same name for this to work.
        /// </summary>
        public void SetTransformationInActivatedSubAssembly(Matrix transform)
        {
            // Components are matched by ShortName, and only the first match is moved. Nothing
            // happens when the edit target is not an assembly or nothing matches.
            var activatedDoc = Solidworks.ActiveAssembly.GetEditTarget();
            if (activatedDoc.IsAssemblyDoc)
            {
                foreach (var comp in activatedDoc.ToAssemblyDoc().GetComponents(false))
                {
                    if (comp.ShortName == this.ShortName)
                    {
                        comp.SetTransformInEditTarget(transform);
                        return;
                    }
                }
            }
            return;
        }

        /// <inheritdoc/>
        public bool Equals(Component other)
        {
            // Equality and the hash code both come from the wrapped Component2, so two wrappers
            // around the same object are equal.
            return other is not null && this.SwComponent.Equals(other.SwComponent);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as Component);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return SwComponent.GetHashCode();
        }
        #endregion Properties
    }
}
