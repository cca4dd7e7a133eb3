/*
 * Declares what one open CAD model exposes: its features, attributes, configurations, custom
 * properties, equations and mass data. It also covers edits such as rebuilds, cuts, folders,
 * planes, 3D sketches, colors, selection and saving. Batch operations take ISet<INamedObject>, so
 * an object appears at most once per call. IPartModel extends it with part-only queries.
 */
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Params;
using System;
using System.Collections.Generic;
using System.IO;

namespace Zenledex.Core
{
    /// <summary>
    /// Implementations supply Equals(IModel), so two handles can be compared as the same model.
    /// </summary>
    public interface IModel : IEquatable<IModel>
    {
        bool Closed { get; }
        ICadInstance GetCadInstance();
        void QuickRebuild();
        void Rebuild(bool topLevelOnly);
        /// <summary>
        /// Info in PMI will be outdated after full rebuild. Please use only when necessary.
        /// </summary>
        void FullRebuild();
        string GetTitle();
        FileInfo GetPath();
        ModelType GetModelType();
        List<IFeature> GetFeatures();
        IList<IAttribute> GetAttributes();
        /// <summary>
        /// Its two flags match those of IFeature.Delete, applied here to a whole set at once.
        /// </summary>
        void DeleteObjects(ISet<INamedObject> namedObjects, bool includeChildren, bool includeAbsorbed);
        /// <summary>
        /// SolidWorks equivalent is suppress with refer parents
        /// </summary>
        void SuppressObjects(ISet<INamedObject> namedObjects);
        void ResolveObjects(ISet<INamedObject> namedObjects);
        /// <summary>
        /// AddFolder and MoveToFolder each have a feature overload and an attribute overload, so a
        /// bare null argument is ambiguous and will not compile.
        /// </summary>
        IFolder AddFolder(string name, ISet<IFeature> features);
        IFolder AddFolder(string name, ISet<IAttribute> attributes);
        /// <summary>
        /// An IFolder is itself an IFeature, so passing a folder as the second argument binds to
        /// this overload.
        /// </summary>
        void MoveToFolder(IFolder folder, IFeature feature);
        void MoveToFolder(IFolder folder, IAttribute attribute);
        ICustomProperties GetCustomProperties();
        IEquations GetEquations();
        IExtrudeCut AddExtrudeCut(ICutParams cutParams);
        IRevolveCut AddRevolveCut(IRevolveCutParams cutParams);
        ColorProperties GetColorProperties();
        /// <summary>
        /// Does not override face colors. Make sure not to have a face color
        /// </summary>
        void SetColorProperties(ColorProperties colorProperties);
        void Save();
        void SaveAs(FileInfo file, bool copy = false);
        IAttribute AddAttribute(string name);
        /// <summary>
        /// Takes the string form produced by IModelObject.GetPersistRef and returns an
        /// IModelObject.
        /// </summary>
        IModelObject RestorePersistRef(string persistRef);
        bool IsActive();
        ISketch AddAndActivate3DSketch();
        IFeature GetFeatureByName(string name);
        IAttribute GetAttributeByName(string name);
        void SetUserControl(bool userHasControl);
        IMassProperties GetMassProperties();
        LengthUnit GetLengthUnit();
        IPlane AddPlane(ISketchPoint point1, ISketchPoint point2, ISketchPoint point3);
        IConfiguration GetActiveConfiguration();
        IEnumerable<IConfiguration> GetConfigurations();
        void ClearSelections();
        void ClearSelections(SelectionType type);
        void Select(ISet<INamedObject> namedObjects, int mark, bool append);
    }
}
