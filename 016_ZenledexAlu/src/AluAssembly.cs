using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Zenledex.Core;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.Numerics;
using Zenledex.Core.Params;
using Zenledex.Sections;

namespace Zenledex.Alu
{
    public class AluAssembly
    {
        #region PROPERTIES

        /// <summary>
        /// Gets the underlying AssemblyModel object.
        /// </summary>
        public IAssemblyModel AssemblyModel { get; }

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Initializes a new instance of the AluAssembly class.
        /// </summary>
        /// <param name="assemblyModel">The underlying AssemblyModel object.</param>
        /// <exception cref="ArgumentNullException"/>
        public AluAssembly(IAssemblyModel assemblyModel)
        {
            AssemblyModel = assemblyModel ?? throw new ArgumentNullException(nameof(assemblyModel));
        }

        #endregion

        #region GET TYPE OBJECTS

        /// <summary>
        /// Gets the unique identifier of this AluAssembly.
        /// </summary>
        /// <returns>The globally unique identifier, or null if none is set.</returns>
        internal Guid? GetUid()
        {
            if (AssemblyModel.GetAttributeByName("AssemblyUID") != null)
            {
                AssemblyUidAttribute uid = new(AssemblyModel);
                return uid.Uid;
            }
            else return null;
        }

        /// <summary>
        /// Gets the unique identifier of this AluAssembly. Creates one, if none is set.
        /// </summary>
        /// <returns>The globally unique identifier.</returns>
        /// <remarks>This methods writes an attribute into the assembly model.</remarks>
        internal Guid GetOrCreateUid()
        {
            // GetUid is read first, so an assembly keeps its identifier and the attribute is
            // written only on the first call. Beams and connections store this value, and a new
            // one would orphan them.
            if (GetUid() is not Guid uid)
            {
                uid = Guid.NewGuid();
                AssemblyUidAttribute attribute = new(uid);
                attribute.Write(AssemblyModel);
            }
            return uid;
        }

        /// <summary>
        /// Determines, whether this AluAssembly has the specified unique identifier.
        /// </summary>
        /// <param name="uid">The unique identifier.</param>
        private bool HasUid(Guid uid)
        {
            // Returns false when the assembly has no identifier, so an assembly without an
            // identifier never matches, not even Guid.Empty.
            return GetUid() is Guid ownUid && uid.Equals(ownUid);
        }

        /// <summary>
        /// Gets an AluAssembly with the specified unique identifier.
        /// </summary>
        /// <param name="uid">The unique identifier.</param>
        /// <remarks>Recursively goes through all active subassemblies.</remarks>
        internal AluAssembly GetAssemblyByUid(Guid uid)
        {
            if (HasUid(uid))
            {
                // subassembly will be activated if necessary:
                return this;
            }
            else
            {
                // map alu subassemblies:
                bool selfWasActive = !AssemblyModel.IsActive();
                IModel? initialActiveModel = null;
                if (selfWasActive)
                {
                    ICadInstance instance = AssemblyModel.GetCadInstance();
                    initialActiveModel = instance.GetActiveModel();
                    instance.ActivateModel(AssemblyModel);
                }
                try
                {
                    // Only the components of this assembly are searched, with each subassembly
                    // wrapped and asked for its identifier. A nested subassembly is found only if
                    // GetComponents(true) returns it.
                    return AssemblyModel.GetComponents(true)
                        .Select(c => c.GetModel())
                        .Where(m => m.GetModelType() == ModelType.Assembly)
                        .Select(m => new AluAssembly((IAssemblyModel)m))
                        .FirstOrDefault(a => a.HasUid(uid));
                }
                finally
                {
                    // restore active environment:
                    if (selfWasActive)
                    {
                        // The model is closed before the earlier model is reactivated. The order
                        // matters, because the earlier model would otherwise be hidden again by
                        // this one.
                        AssemblyModel.GetCadInstance().CloseModel(AssemblyModel);
                    }
                    if (initialActiveModel is not null)
                    {
                        AssemblyModel.GetCadInstance().ActivateModel(initialActiveModel);
                    }
                }
            }
        }

        /// <summary>
        /// Gets an IComponent of type AluAssembly with the specified unique identifier.
        /// </summary>
        /// <param name="uid">The unique identifier.</param>
        /// <remarks>Only makes one level deep.</remarks>
        internal IComponent? GetComponentByUid(Guid uid)
        {
            if (HasUid(uid))
            {
                // subassembly will be activated if necessary:
                return AssemblyModel.GetActiveComponent(true);
            }
            else
            {
                // map alu subassemblies:
                bool selfWasActive = !AssemblyModel.IsActive();
                IModel? initialActiveModel = null;
                if (selfWasActive)
                {
                    ICadInstance instance = AssemblyModel.GetCadInstance();
                    initialActiveModel = instance.GetActiveModel();
                    instance.ActivateModel(AssemblyModel);
                }
                try
                {
                    // The first component whose assembly model carries the identifier is returned.
                    // If several share it, the rest are ignored. Part models never match.
                    return AssemblyModel.GetComponents(true).FirstOrDefault(component =>
                    {
                        IModel componentModel = component.GetModel();
                        if (componentModel.GetModelType() == ModelType.Assembly)
                        {
                            return new AluAssembly((IAssemblyModel)componentModel).HasUid(uid);
                        }
                        else return false;
                    });
                }
                finally
                {
                    // restore active environment:
                    if (selfWasActive)
                    {
                        AssemblyModel.GetCadInstance().CloseModel(AssemblyModel);
                    }
                    if (initialActiveModel is not null)
                    {
                        AssemblyModel.GetCadInstance().ActivateModel(initialActiveModel);
                    }
                }
            }
        }

        #endregion

        #region INSERT BEAMS

        /// <summary>
        /// Inserts an Alu beam into this assembly model.
        /// </summary>
        /// <param name="positionSources">Contains the explicit target coordinates where to insert a beam for every beam to be inserted.</param>
        /// <param name="data">Contains at least the alu-beam settings.</param>
        /// <returns>The inserted, read-only LightWeightComponents represented by AluBeam objects.</returns>
        /// <remarks>
        /// The links to the underlying cad objects must be re-established by calling 
        /// AssemblyModel.ResolveLightweight and beam.Connect before doing any cad operations. 
        /// The inserted beam will be an independent object or a file based virtual component, depending on data.SubAssembly.
        /// The achieved position of the inserted beam is not yet exactly what was requested, but the alu-beam-attributes are ready to run an update.
        /// Errors are possible.
        /// </remarks>
        public List<AluBeam> InsertBeams(IList<IPositionSource> positionSources, AluBeamInsertData data)
        {
            if (positionSources == null) throw new ArgumentNullException(nameof(positionSources));
            if (positionSources.Any(p => p == null)) throw new ArgumentException(InternalStrings.CollectionElementNull);
            if (data == null) throw new ArgumentNullException(nameof(data));


            // make sure assembly has been saved:
            FileInfo? assemblyFile = AssemblyModel.GetPath() ?? throw new InvalidOperationException(InternalStrings.AssemblyNotSaved);

            // make sure target bean exists:
            FileInfo beamFile = data.Database.GetTemplatePath(data.AluBeamId) ??
                throw new AluBeamNotFoundException(data.AluBeamId);

            // create component title, make sure it doesn't collide with existing components:
            string title = data.AluBeamId.ToSaneString(AssemblyModel.GetCadInstance());

            // determine the target subassembly, or null if the beams are inserted directly below the assembly root:
            IComponent? subAssembly = data.GetSubAssembly();

            // determine the transform required to move a beam from the assembly root to the subassembly:
            Matrix subTransform = Matrix.Identity;
            if (subAssembly != null)
            {
                // A subassembly from another model would receive beams whose attributes point at
                // this assembly's identifier, so it is rejected.
                if (!subAssembly.GetContext().Equals(AssemblyModel))
                {
                    throw new ArgumentException(InternalStrings.ComponentNotInAssembly);
                }

                // Positions are given relative to the assembly root. The inverse of the
                // subassembly transform maps them into subassembly coordinates, so a subassembly
                // offset by +100 in X moves a target at X=150 to X=50.
                subTransform = subAssembly.GetTransform().Invert();
            }

            // get the cad context:
            ICadInstance instance = AssemblyModel.GetCadInstance();

            // to de-initialize at the end:
            ModelContextInfo? assemblyContext = null;
            ComponentContextInfo? subAssemblyContext = null;

            HashSet<IComponent>? inserted = null;

            try
            {
                // prepare the assembly:
                assemblyContext = Activate();
                // The identifier is created after activation because creating it writes an
                // attribute into the model. Each beam attribute records it, so Update can tell
                // which beams belong to this assembly.
                Guid uid = GetOrCreateUid();
                AluBeamAttribute attribute = new(data.AluBeamId, uid);
                attribute.SetParallelMovements(data.ParallelMovements);

                // prepare the target component, or deactivate all:
                if (subAssembly != null)
                {
                    subAssemblyContext = ActivateComponent(subAssembly);
                }

                // The set is created inside the try block, so it stays null when activation fails
                // early. In that case the catch block has nothing to delete.
                inserted = new HashSet<IComponent>();
                var beams = new List<AluBeam>();

                foreach (IPositionSource source in positionSources)
                {
                    // opening from template returns an active model:
                    IModel beamModel = instance.OpenModelFile(beamFile, true, false);

                    // make the assembly active again
                    instance.ActivateModel(assemblyContext.TargetModel);

                    // insert the components and collect each one:
                    IComponent beamComponent = AssemblyModel.AddComponent(beamModel);
                    // The component is recorded before it is made virtual or independent. If
                    // either step fails, the catch block can still delete it.
                    inserted.Add(beamComponent);

                    // build the name, making sure it is unique:
                    string name = $"{title} {Guid.NewGuid().ToString()}";

                    // link the component:
                    AluBeam beam;
                    if (data.MakeVirtual)
                    {
                        // virtual component:
                        beamComponent.MakeVirtual(true);
                        beamComponent.SetName(name);
                    }
                    else
                    {
                        // independent component:
                        string localFileName = $"{name}{beamFile.Extension}";
                        var localFilePath = Path.Combine(assemblyFile.DirectoryName!, localFileName);
                        // MakeIndependent returns a new component reference. The attribute written
                        // below must go to that new reference, not to the one added earlier.
                        IComponent addedComponent = beamComponent;
                        beamComponent = beamComponent.MakeIndependent(new FileInfo(localFilePath));
                        inserted.Remove(addedComponent);
                        inserted.Add(beamComponent);
                    }

                    // close the template model, make sure the assembly is still active:
                    instance.CloseModelByTitle(beamFile.Name);
                    instance.ActivateModel(assemblyContext.TargetModel);

                    // build the alu attributes, move to position:
                    attribute.SetPositionSource(source);
                    // The same attribute object is reused for every beam. Only the position source
                    // changes, so the beam id, the assembly identifier and the parallel movements
                    // are shared.
                    attribute.Write(beamComponent);
                    beam = new AluBeam(beamComponent, data.Database);
                    beams.Add(beam);

                    // move from assembly root to target component, if necessary:
                    beam.SetPositionOnly(source, data.ParallelMovements, subTransform);
                }

                // The beams are fixed only after all of them have been placed, because fixed
                // components could not be moved by SetPositionOnly.
                AssemblyModel.FixComponents(inserted);

                return beams;
            }
            catch (Exception)
            {
                if (inserted is not null)
                {
                    IEnumerable<INamedObject> inserted2 = inserted.Cast<INamedObject>();
                    HashSet<INamedObject> toDelete = inserted2.ToHashSet();
                    // Every beam inserted so far is removed before rethrowing, so a failure
                    // partway through leaves no half-built set of beams.
                    AssemblyModel.DeleteObjects(toDelete, false, false); // all
                }

                throw;
            }

            finally
            {
                // dispose the target component, or activate all:
                if (subAssemblyContext is not null)
                {
                    CloseComponent(subAssemblyContext);
                }

                // make sure the beam assembly is active:
                if (assemblyContext is not null)
                {
                    Close(assemblyContext);
                }
            }
        }

        #endregion

        #region UPDATE OBJECTS

        /// <summary>
        /// Updates all alu-beams, as well as all alu-components inside subassemblies, using the specified databases.
        /// </summary>
        /// <param name="beamDb">The database to use when updating contained beams.</param>
        /// <param name="connectionDb">The database to use when updating contained connections.</param>
        /// <param name="sectionDb">The shapes database, for visualizing beams in 3d.</param>
        /// <exception cref="ArgumentNullException" />
        /// <remarks>
        /// Does not throw an exception if a single beam cannot be updated.
        /// Lightweight components will be resolved.
        /// Retains order of components.
        /// </remarks>
        public void Update(IBeamDb beamDb, IJointDb connectionDb, Sections.IDatabase sectionDb)
        {
            if (beamDb == null) throw new ArgumentNullException(nameof(beamDb));
            if (connectionDb == null) { throw new ArgumentNullException(nameof(connectionDb)); }

            // Lightweight components must be resolved first. Unresolved components are skipped
            // below, and their attributes could not be read.
            AssemblyModel.ResolveLightweight();

            // update subassemblies and record the guids of updated subassemblies:
            var uids = new HashSet<Guid>();
            foreach (IComponent assemblyComponent in AssemblyModel.GetComponents(false))
            {
                if (!assemblyComponent.IsResolved()) continue;
                if (assemblyComponent.GetModel().GetModelType() != ModelType.Assembly) continue;

                // The same set is passed on and returned, so every identifier processed in one
                // branch is seen by the next.
                uids = UpdateAssemblyComponent(assemblyComponent, uids, beamDb, connectionDb);
            }

            // update root beams:
            Guid? thisUid = GetUid();
            // An assembly without an identifier has no root beams of its own to update. Its
            // subassemblies have already been handled above.
            if (thisUid == null) return;

            ModelContextInfo info = Activate();

            UpdateBeamComponents(thisUid.Value, beamDb);
            UpdateConnections(beamDb, connectionDb);

            Close(info);
        }

        private HashSet<Guid> UpdateAssemblyComponent(IComponent assemblyComponent, HashSet<Guid> processedGuids, IBeamDb beamDb, IJointDb connectionDb)
        {
            var subassembly = new AluAssembly(assemblyComponent.GetModel() as IAssemblyModel);
            Guid? assemblyGuid = subassembly.GetUid();
            // A subassembly without an identifier is never recorded as processed, so repeated
            // instances of it are searched again. Only their children are updated.
            if (assemblyGuid is not null && processedGuids.Contains(assemblyGuid.Value))
                return processedGuids;

            // update sub-subassemblies:
            IEnumerable<IComponent> children = assemblyComponent.GetChildComponents(false);
            HashSet<Guid> subProcessedGuids = processedGuids;
            foreach (IComponent child in children)
            {
                if (!child.IsResolved()) continue;
                if (child.GetModel().GetModelType() != ModelType.Assembly) continue;

                // Children are updated before the subassembly itself, so connections here see
                // subassembly beams that are already up to date.
                subProcessedGuids = UpdateAssemblyComponent(child, subProcessedGuids, beamDb, connectionDb);
            }

            // update beams:
            if (assemblyGuid is null)
                return subProcessedGuids;

            ModelContextInfo info = subassembly.Activate();

            subassembly.UpdateBeamComponents(assemblyGuid.Value, beamDb);
            subassembly.UpdateConnections(beamDb, connectionDb);

            subassembly.Close(info);

            // The identifier is added only after the update succeeds. An exception skips this, so
            // a failed subassembly is not marked as processed.
            subProcessedGuids.Add(assemblyGuid.Value);
            return subProcessedGuids;
        }

        #region JOINTS

        private List<ConnectionStatus> UpdateConnections(IBeamDb beamDb, IJointDb connectionDb)
        {
            // Connections are found through the attribute names in the "Connections" folder. If
            // the folder is missing, only the rebuild runs.
            string[]? connectionNames = (AssemblyModel.GetFeatureByName("Connections") as IFolder)?.GetAttributes().Select(a => a.GetName()).ToArray();
            var results = new List<ConnectionStatus>();

            if (connectionNames is not null)
            {
                AluConnectionFactory connectionFactory = new AluConnectionFactory(this, beamDb, connectionDb);
                // This requires an identifier. Both callers check for one before they activate the
                // model and call this method.
                Guid uid = GetUid()!.Value;

                // Names the factory cannot resolve are dropped. The rest run in ascending
                // priority, so lower values are updated first, because later connections may
                // depend on their cuts.
                IConnection[] connections = connectionNames.Select(n => connectionFactory.GetConnection(n, uid)).Where(c => c is not null).OrderBy(c => c.GetPriority()).ToArray();
                
                foreach (IConnection connection in connections)
                {
                    results.Add(connection.Update());
                }
            }

            AssemblyModel.QuickRebuild();

            return results;
        }

        #endregion

        #region BEAMS

        private List<AluBeamStatus> UpdateBeamComponents(Guid guid, IBeamDb database)
        {
            var rootBeams = new List<AluBeam>();
            Dictionary<IComponent, List<AluBeam>> subAssemblies = new();
            var results = new List<AluBeamStatus>();

            void UpdateBeamGroup(IComponent? parent, List<AluBeam> beams)
            {
                // Activate assembly
                ComponentContextInfo info = ActivateComponent(parent);
                Matrix extraTransform = Matrix.Identity;
                if (info.TargetComponent is not null)
                {
                    // Beams in a subassembly are positioned in its coordinate system, so the
                    // inverse of its transform converts the root-based targets, just as in
                    // InsertBeams.
                    extraTransform = info.TargetComponent.GetTransform().Invert();
                }

                var gIObjects = beams.Select(hd => hd.Component).ToHashSet();
                // Beams are unfixed only for the update and fixed again afterwards. If an
                // exception is rethrown, they stay unfixed and the component context stays open.
                AssemblyModel.UnfixComponents(gIObjects);

                foreach (AluBeam beam in beams)
                {
                    try
                    {
                        beam.UpdateOnly(this, extraTransform);
                        var updated = new AluBeamStatus(beam.Component, beam, AluBeamError.None);
                        results.Add(updated);
                    }
                    catch (Exception ex)
                    {
                        // Known failures become a status for the beam and the loop goes on. Any
                        // other exception maps to None and is rethrown, which aborts the whole
                        // update.
                        AluBeamError result = ex switch
                        {
                            InvalidAttributeException => AluBeamError.AttributeDefective,
                            AssemblyNotFoundException => AluBeamError.ConstructionGeoUnavailable,
                            Zenledex.Core.Exceptions.PersistRefException => AluBeamError.ConstructionGeoUnavailable,
                            Zenledex.Core.Exceptions.SuppressionException => AluBeamError.ConstructionGeoUnavailable,
                            MissingFeatureException => AluBeamError.FeatureMissing,
                            _ => AluBeamError.None,
                        };
                        if (result is AluBeamError.None) throw;
                        var updated = new AluBeamStatus(beam.Component, beam, result);
                        results.Add(updated);
                    }
                }

                AssemblyModel.FixComponents(gIObjects);

                // Disactivate assembly
                CloseComponent(info);
            }


            foreach (IComponent component in AssemblyModel.GetComponents(true))
            {
                // Only components with a beam attribute are considered. All other components are
                // skipped without a status.
                if (component.GetAttributeByName("KlAluBeam") is null) continue;
                try
                {
                    var aluBeam = new AluBeam(component, database);

                    // beam isn't part of this assembly:
                    if (!aluBeam.GetAssemblyUid().Equals(guid))
                        continue;

                    // store beams and their position:
                    if (component.GetParent() is not IComponent parent)
                    {
                        // beam is directly in this assembly:
                        rootBeams.Add(aluBeam);
                    }
                    else
                    {
                        // Beams are grouped by their direct parent, so each subassembly is
                        // activated once for all of its beams.
                        if (!subAssemblies.ContainsKey(parent)) subAssemblies[parent] = new List<AluBeam>();
                        subAssemblies[parent].Add(aluBeam);
                    }
                }
                // beam is explicitly known to be invalid:
                catch (Zenledex.Core.Exceptions.SuppressionException)
                {
                    var updated = new AluBeamStatus(component, null, AluBeamError.ComponentSuppressed);
                    results.Add(updated);
                }
                catch (InvalidAttributeException)
                {
                    var updated = new AluBeamStatus(component, null, AluBeamError.AttributeDefective);
                    results.Add(updated);
                }
            }

            // Root beams are updated first, with no component active, and then each subassembly
            // group in the order it was first seen.
            UpdateBeamGroup(null, rootBeams);

            foreach (var pair in subAssemblies)
            {
                UpdateBeamGroup(pair.Key, pair.Value);
            }

            AssemblyModel.QuickRebuild();

            return results;
        }

        #endregion

        #region GLOBAL ACTION HELPERS

        /// <summary>
        /// Activates the component, caches a ghost reference to the active model.
        /// </summary>
        /// <returns>A ghost reference to the active model.</returns>
        internal ModelContextInfo Activate()
        {
            ICadInstance cad = AssemblyModel.GetCadInstance();
            var ghost = new ModelContextInfo(AssemblyModel, cad.GetActiveModel(), AssemblyModel.IsActive());

            // The model is activated only if it was not active already. Close relies on this flag,
            // so an already active model is never closed.
            if (ghost.TargetWasActive is false)
            {
                cad.ActivateModel(AssemblyModel);
            }

            return ghost;
        }

        private ModelContextInfo Activate(IModel model)
        {
            ICadInstance cad = AssemblyModel.GetCadInstance();
            var ghost = new ModelContextInfo(model, cad.GetActiveModel(), model.IsActive());

            if (ghost.TargetWasActive is false)
            {
                cad.ActivateModel(model);
            }

            return ghost;
        }

        /// <summary>
        /// Deactivates the the model, if not already active before calling Activate().
        /// </summary>
        /// <param name="contextInfo">A ghost reference gained from Activate().</param>
        internal void Close(ModelContextInfo contextInfo)
        {
            if (contextInfo is null) throw new ArgumentNullException(nameof(contextInfo));

            // The model is closed only if Activate opened it. The earlier model is reactivated
            // only if it is still open, because closing can cascade to it.
            if (contextInfo.TargetWasActive is false)
            {
                ICadInstance cad = AssemblyModel.GetCadInstance();
                cad.CloseModel(contextInfo.TargetModel);

                // reactivate the previously active model, if it is still open:
                if (contextInfo.ActiveModel is not null && !contextInfo.ActiveModel.Closed)
                    cad.ActivateModel(contextInfo.ActiveModel);
            }
        }

        /// <summary>
        /// Activates the component, caches a ghost reference to the currently active component.
        /// </summary>
        /// <returns>A ghost reference to the active component.</returns>
        internal ComponentContextInfo ActivateComponent(IComponent? component)
        {
            IComponent? activeComponent = AssemblyModel.GetActiveComponent(false);

            var ghost = new ComponentContextInfo(component, activeComponent,
                ((IModelObject?)activeComponent)?.Equals(component) ?? false);

            // Passing null, or the component that is already active, does not activate anything.
            // In both cases any active component is closed.
            if (!(ghost.TargetWasActive) && component is not null)
            {
                component.Activate();
                return ghost;
            }
            else
            {
                if (activeComponent is not null)
                    AssemblyModel.CloseAll();
            }

            return ghost;
        }

        internal void CloseComponent(ComponentContextInfo info)
        {
            if (info is null) throw new ArgumentNullException(nameof(info));

            if (info.TargetWasActive is false)
            {
                // If no component was active before, the target is closed again, leaving the
                // assembly with no active component. Otherwise the earlier component is
                // reactivated.
                if (info.ActiveComponent is null)
                {
                    if (info.TargetComponent is not null)
                        AssemblyModel.CloseAll();
                }
                else
                {
                    info.ActiveComponent.Activate();
                }
            }
        }

        #endregion

        #region INSERTING JOINTS
        /// <summary>
        /// Inserts the alu components of a joint into this assembly model.
        /// </summary>
        /// <param name="connectionName">The name of the joint.</param>
        /// <param name="partData">A dictionary with inclusions as keys and the descriptions of the connection parts as values.</param>
        /// <param name="forceSubAssembly">Whether to create a subassembly for the connection or not.</param>
        /// <param name="baseTransform">The transformation required to bring the first beam (the one with the lowest index) to its resulting position.</param>
        /// <returns>The list of AluParts representing the connection parts.</returns>
        /// <remarks>
        /// The links to the underlying cad objects must be re-established by a call to ResolveLightweight 
        /// before doing any cad operations.
        /// The inserted components will be LightweightComponents and will not yet have the correct inclusions, 
        /// and features will not be correctly named.
        /// Errors are possible.
        /// </remarks>
        public Dictionary<string, AluPart> InsertAluParts(string connectionName, Dictionary<string, JointPartData> partData, ConnectionSubAssemblies forceSubAssembly, Matrix baseTransform)
        {
            if (connectionName is null) throw new ArgumentNullException(nameof(connectionName));
            if (partData is null) throw new ArgumentNullException(nameof(partData));

            ModelContextInfo contextInfo = Activate();
            ComponentContextInfo? subInfo = null;
            IComponent? subAssembly = null;
            try
            {
                // Passing null closes any active component, so the parts and a new subassembly go
                // directly below the assembly root.
                subInfo = ActivateComponent(null); // deactivate subassembly

                // With MultipleParts, a subassembly is created only for two or more parts. A
                // single part is inserted directly into the assembly.
                bool createSub = forceSubAssembly switch
                {
                    ConnectionSubAssemblies.Never => false,
                    ConnectionSubAssemblies.MultipleParts => partData.Count > 1,
                    ConnectionSubAssemblies.Always => true,
                    _ => throw new Exception("Invalid enum value.")
                };
                if (createSub)
                {
                    subAssembly = AssemblyModel.AddNewAssembly();
                    string title = connectionName;
                    foreach (char c in AssemblyModel.GetCadInstance().InvalidNameChars)
                    {
                        // Characters the CAD system rejects in names are replaced with '-', and a
                        // Guid is appended so that two connections with the same name never
                        // collide.
                        title = title.Replace(c, '-');
                    }
                    string name = $"{title} {Guid.NewGuid().ToString()}";
                    subAssembly.SetName(name);
                    // The subassembly carries the base transform, so the parts inside only need
                    // their own transform relative to it.
                    subAssembly.SetTransform(baseTransform);
                    subAssembly.Fix();

                    return InsertAluParts(partData, subAssembly);
                }
                else
                {
                    return InsertAluParts(partData, baseTransform);
                }
            }
            catch (Exception)
            {
                try
                {
                    if (subInfo is not null)
                    {
                        CloseComponent(subInfo);
                        // The context is cleared after being restored here, so the finally block
                        // does not restore it a second time.
                        subInfo = null;
                    }
                    if (subAssembly is not null)
                    {
                        // Deleting the new subassembly also removes any parts already placed in
                        // it. Cleanup errors are swallowed so that the original exception is
                        // rethrown.
                        subAssembly.Delete();
                    }
                }
                catch (Exception) { }

                throw;
            }
            finally
            {
                // finally activate subassembly if it was active:
                if (subInfo is not null)
                {
                    CloseComponent(subInfo);
                }
                if (contextInfo is not null)
                {
                    Close(contextInfo);
                }
            }
        }

        /// <summary>
        /// Inserts the alu components of a joint into this assembly model.
        /// </summary>
        /// <param name="partData">A dictionary with inclusions as keys and the descriptions of the connection parts as values.</param>
        /// <param name="baseTransform">The transformation required to bring the first beam (the one with the lowest index) to its resulting position.</param>
        /// <returns>The list of AluParts representing the connection parts.</returns>
        /// <remarks>
        /// The links to the underlying cad objects must be re-established by a call to ResolveLightweight 
        /// before doing any cad operations.
        /// The inserted components will be LightweightComponents and will not yet have the correct inclusions, 
        /// and features will not be correctly named.
        /// Errors are possible.
        /// </remarks>
        private Dictionary<string, AluPart> InsertAluParts(Dictionary<string, JointPartData> partData, Matrix baseTransform)
        {
            if (partData == null) { throw new ArgumentNullException(nameof(partData)); }

            ModelContextInfo contextInfo = Activate();

            HashSet<IComponent> inserted = new HashSet<IComponent>();
            Dictionary<string, AluPart> insertedMapped = new Dictionary<string, AluPart>();
            try
            {
                foreach (KeyValuePair<string, JointPartData> pair in partData)
                {
                    IComponent component = InsertComponents(pair.Value.Part.File, 1, AssemblyModel).First();
                    inserted.Add(component);

                    // The part's own transform is applied first and then the base transform, which
                    // places each part relative to the first beam.
                    component.SetTransform(pair.Value.Transform.Multiply(baseTransform)); // append the offset matrix

                    // resulting alu part:
                    insertedMapped[pair.Key] = new AluPart(component);
                }

                AssemblyModel.FixComponents(inserted);
                return insertedMapped;
            }
            catch (Exception)
            {
                try
                {
                    HashSet<INamedObject> toDelete = new HashSet<INamedObject>(inserted);
                    AssemblyModel.DeleteObjects(toDelete, false, false); // all
                }
                catch (Exception) { }

                throw;
            }
            finally
            {
                if (contextInfo is not null)
                {
                    Close(contextInfo);
                }
            }
        }

        /// <summary>
        /// Inserts the alu components of a joint into this assembly model.
        /// </summary>
        /// <param name="partData">A dictionary with inclusions as keys and the descriptions of the connection parts as values.</param>
        /// <param name="subAssemblyComponent">The supbassembly to insert the alu parts into. The BaseTransform of the subassembly must be the transformation required to bring the first beam (the one with the lowest index).</param>
        /// <returns>The list of AluParts representing the connection parts.</returns>
        /// <remarks>
        /// The links to the underlying cad objects must be re-established by a call to ResolveLightweight 
        /// before doing any cad operations. The inserted components will be LightweightComponents and will not yet have 
        /// the correct inclusions, and features will not be correctly named. Errors are possible.
        /// </remarks>
        private Dictionary<string, AluPart> InsertAluParts(
            Dictionary<string, JointPartData> partData,
            IComponent subAssemblyComponent)
        {
            if (partData == null)
            {
                throw new ArgumentNullException(nameof(partData));
            }

            if (subAssemblyComponent.GetModel() is not IAssemblyModel subAssembly)
            {
                throw new ArgumentException(InternalStrings.ComponentNoAssembly, nameof(subAssemblyComponent));
            }

            // The subAssembly must be active to insert components:
            ModelContextInfo? subAssemblyInfo = Activate(subAssembly);

            HashSet<IComponent> inserted = new HashSet<IComponent>();
            Dictionary<string, string> insertedMatched = new Dictionary<string, string>(); // from the description key to the name of the component in the assembly
            try
            {
                foreach (KeyValuePair<string, JointPartData> pair in partData)
                {
                    IComponent component = InsertComponents(pair.Value.Part.File, 1, subAssembly).First();
                    inserted.Add(component);

                    // the transform taking the alu part to its position in the subassembly
                    component.SetTransform(pair.Value.Transform);

                    // transient reference to the component:
                    insertedMatched[pair.Key] = component.GetName();
                }

                subAssembly.FixComponents(inserted);

                // restore the global context, such that the returned component references are up-to-date:
                if (subAssemblyInfo is not null)
                {
                    // The context is closed before the children are read, so the returned
                    // components are the ones seen from the root assembly.
                    Close(subAssemblyInfo);
                    subAssemblyInfo = null;
                }

                // resulting mapped alu parts, 
                Dictionary<string, IComponent> subComponents =
                    subAssemblyComponent.GetChildComponents(false).ToDictionary(c => c.GetName(), c => c);
                Dictionary<string, AluPart> subParts = new Dictionary<string, AluPart>();

                foreach (var keyValuePair in insertedMatched)
                {
                    foreach (var subComponentKeyValuePair in subComponents)
                    {
                        // Substring match works here, because 
                        // - the insertedMatched's names are different for all alu parts
                        // - is rather glitch-safe
                        if (subComponentKeyValuePair.Key.EndsWith(keyValuePair.Value))
                            subParts[keyValuePair.Key] = new AluPart(subComponentKeyValuePair.Value);
                    }
                }

                return subParts;
            }
            catch (Exception)
            {
                try
                {
                    HashSet<INamedObject> toDelete = new HashSet<INamedObject>(inserted);
                    subAssembly.DeleteObjects(toDelete, false, false); // all
                    if (subAssemblyInfo is not null)
                    {
                        Close(subAssemblyInfo);
                    }
                }
                catch (Exception) { }
                throw;
            }
        }

        /// <summary>
        /// Makes cad calls to insert a number of copies of the specified part into the specified target sub assembly.
        /// </summary>
        /// <param name="modelFile">The file containing the template model.</param>
        /// <param name="count">The number of copies to insert.</param>
        /// <param name="targetAssembly">The sub-assembly.</param>
        /// <returns>A list of IComponents of count instances, in order of creation time.</returns>
        /// <remarks>
        /// This methods only makes sense if all copied components require further context-specific modifications.
        /// The links to the underlying cad objects must be re-established by a call to ResolveLightweight 
        /// before doing any cad operations.
        /// The target sub-assembly must be active in the cad context.
        /// </remarks>
        private List<IComponent> InsertComponents(FileInfo modelFile, int count, IAssemblyModel targetAssembly)
        {
            if (modelFile == null)
            {
                throw new ArgumentNullException(nameof(modelFile));
            }

            if (!modelFile.Exists)
            {
                throw new FileNotFoundException(InternalStrings.ModelFileNotFound, modelFile.FullName);
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            if (targetAssembly is null)
                throw new ArgumentNullException(nameof(targetAssembly));

            List<IComponent> inserted = new List<IComponent>();
            if (count != 0)
            {
                ICadInstance instance = targetAssembly.GetCadInstance();
                IModel model = instance.OpenModelFile(modelFile, true, false);
                // Each copy is a separate component from the same open model. The model is closed
                // once afterwards, and with a count of zero it is never opened.
                for (int i = 0; i != count; i++)
                {
                    IComponent component = targetAssembly.AddComponent(model);
                    inserted.Add(component);
                }
                instance.CloseModel(model);
            }
            return inserted;
        }
        #endregion

        #region INSERTING CONNECTIONS
        /// <summary>
        /// Inserts the alu components of a T-Connection into this assembly model.
        /// </summary>
        /// <param name="situation">Contains the situation.</param>
        /// <param name="jointData">Contains the beams and the features to insert.</param>
        /// <param name="forceSubAssembly">Whether to create a subassembly for the connection or not.</param>
        /// <param name="cutFaceNotFound">Output. True if at least one of the referenced face was not found, else false.</param>
        public void InsertTJoint(TSituation situation, TJointData jointData, ConnectionSubAssemblies forceSubAssembly, out Boolean cutFaceNotFound)
        {
            cutFaceNotFound = false;

            //Insert AluParts
            Dictionary<string, AluPart> aluParts = InsertAluParts(jointData.Name(), jointData.Parts(), forceSubAssembly, situation.Coords);

            //Insert Cuts
            Dictionary<String, IExtrudeCut?> endBeamNewCuts2 = jointData.EndBeamBlindCuts.ToDictionary(
                c => c.Key,
                c => InsertCut(situation.EndBeamComponent, c.Value, situation.Coords));

            Dictionary<String, IExtrudeCut?> crossBeamNewCuts2 = jointData.CrossBeamBlindCuts.ToDictionary(
                c => c.Key,
                c => InsertCut(situation.CrossBeamComponent, c.Value, situation.Coords));

            // Write Data
            ConnectionAttribute connectionAttribute = new("TConnection", this);
            //Write Parts and Features
            foreach (var item in aluParts)
            {
                // Parts are stored with the prefix "P" and cuts with "F", so part keys and cut
                // keys cannot collide in the attribute.
                string key = $"P{item.Key}";
                connectionAttribute.SetStandardPart(key, item.Value.Component);
            }

            foreach (var item in endBeamNewCuts2)
            {
                if (item.Value is not null)
                {
                    string key = $"F{item.Key}";
                    connectionAttribute.SetFeature(key, item.Value);
                }
                else
                {
                    // A cut whose face was not found is left out of the attribute and only
                    // reported through the flag. Everything else is still inserted.
                    cutFaceNotFound = true;
                }
            }

            foreach (var item in crossBeamNewCuts2)
            {
                if (item.Value is not null)
                {
                    string key = $"F{item.Key}";
                    connectionAttribute.SetFeature(key, item.Value);
                }
                else
                {
                    cutFaceNotFound = true;
                }
            }
            // Write normal Data
            connectionAttribute.SetComponent("EndBeam", situation.EndBeamComponent);
            connectionAttribute.SetComponent("CrossBeam", situation.CrossBeamComponent);

            connectionAttribute.SetDataEntry("EndAxisSlot", situation.EndAxisIsSlot.ToString());
            connectionAttribute.SetDataEntry("CrossAxisSlot", situation.CrossAxisIsSlot.ToString());
            connectionAttribute.SetDataEntry("EndAxisIndex", situation.EndAxisIndex());
            connectionAttribute.SetDataEntry("CrossAxisIndex", situation.CrossAxisIndex());
            connectionAttribute.SetDataEntry("Name", jointData.Name());
            connectionAttribute.SetDataEntry("SituationKey", situation.Key);

            // The attribute is written only after all parts and cuts exist. A failure earlier
            // leaves no connection attribute behind.
            connectionAttribute.Write();

            AssemblyModel.QuickRebuild();
        }
        /// <summary>
        /// Inserts the alu components of a foot into this assembly model.
        /// </summary>
        /// <param name="situation">Contains the situation.</param>
        /// <param name="data">Contains the parts and the cuts to insert.</param>
        /// <param name="connectionSubAssemblies">Whether to create a subassembly for the connection or not.</param>
        /// <param name="cutFaceNotFound">Output. True if at least one of the referenced face was not found, else false.</param>
        public void InsertFoot(FootSituation situation, FootData data, ConnectionSubAssemblies connectionSubAssemblies, out Boolean cutFaceNotFound)
        {
            cutFaceNotFound = false;

            Dictionary<string, AluPart> aluParts = InsertAluParts(data.Name(), data.Parts(), connectionSubAssemblies, situation.Coords);

            Dictionary<String, IExtrudeCut?> newCuts = data.BlindCuts().ToDictionary(
                c => c.Key,
                c => InsertCut(situation.BeamComponent, c.Value, situation.Coords));

            // Write Data
            ConnectionAttribute connectionAttribute = new("Foot", this);
            //Write Parts and Features
            foreach (var item in aluParts)
            {
                string key = $"P{item.Key}";
                connectionAttribute.SetStandardPart(key, item.Value.Component);
            }

            foreach (var item in newCuts)
            {
                if (item.Value is not null)
                {
                    string key = $"F{item.Key}";
                    connectionAttribute.SetFeature(key, item.Value);
                }
                else
                {
                    cutFaceNotFound = true;
                }
            }

            // Write normal Data
            connectionAttribute.SetComponent("Beam", situation.BeamComponent);

            connectionAttribute.SetDataEntry("ChannelIndex", situation.ChannelIndex());
            connectionAttribute.SetDataEntry("BeamEnd", situation.BeamEnd.ToString());
            connectionAttribute.SetDataEntry("Name", data.Name());

            connectionAttribute.Write();

            AssemblyModel.QuickRebuild();
        }

        private IExtrudeCut? InsertCut(IComponent targetComponent, BlindCutData cutData, Matrix baseTransform)
        {
            // The face on which the sketch shall be drawn:
            var faceEval = new PlaneFaceEval(cutData.SketchFaceRoot.Transform(baseTransform), cutData.SketchFaceNormal.Transform(baseTransform));
            // The face is searched in root coordinates, because the root and the normal have
            // already been moved by the base transform. Only the first matching face is used.
            IFace? face = targetComponent.GetBodies().SelectMany(b => b.GetFaces()).FirstOrDefault(f => faceEval.Matches(f));
            if (face is null) return null;

            // The cast assumes that a face matched by PlaneFaceEval is always planar.
            var planeFace = (IPlaneFace)face;

            // Insert the sketch and draw the sketch figures:
            ComponentContextInfo info = ActivateComponent(targetComponent);
            ISketch sketch = planeFace.AddAndActivateSketch();
            ISketchTools sketchTools = sketch.GetSketchTools();

            foreach (Sections.Contour contour in cutData.Section.Contours)
            {
                foreach (Sections.Segment segment in contour.Segments)
                {
                    segment.Transform(baseTransform).Create(sketchTools);
                }
            }
            sketch.Close();

            // The cut parameters:
            var args = new SimpleDepthCut(sketch, cutData.Depth);

            // Insert the extrude-cut, find it again and return it:
            try
            {
                // The cut is created through the assembly and then looked up again by name on the
                // component, which gives the reference from the component's side.
                string newCutName = AssemblyModel.AddExtrudeCut(args).GetName();
                return (IExtrudeCut?)targetComponent.GetFeatureByName(newCutName);
            }
            catch (Zenledex.Core.Exceptions.CadCallException)
            {
                // A cut the CAD system rejects returns null, and the caller reports this the same
                // way as a missing face.
                return null;
            }
            finally
            {
                // close the context of the target component:
                CloseComponent(info);
            }
        }
        #endregion
        #endregion

        #region DELETE OBJECTS

        /// <summary>
        /// Deletes some IConnection objects from the AssemblyModel.
        /// </summary>
        /// <param name="connections">The connections to delete.</param>
        /// <param name="jointDb">The connection database.</param>
        /// <remarks>
        /// Will also update affected connections.
        /// Lightweight components will be resolved if they are supposed to be deleted.
        /// </remarks>
        public void DeleteConnections(ISet<IConnection> connections, IJointDb jointDb)
        {
            StringComparison c = StringComparison.Ordinal;

            // delete the connections:
            HashSet<AluBeam> endCutBeams = new HashSet<AluBeam>();
            foreach (IConnection connection in connections)
            {
                // find the beams that may be updated:
                foreach (AluBeam beam in connection.GetEndCutBeams())
                {
                    endCutBeams.Add(beam);
                }
                connection.Delete();
            }

            // find the affected connections:
            HashSet<IConnection> connectionsToUpdate = new HashSet<IConnection>();
            foreach (AluBeam beam in endCutBeams)
            {
                foreach (IConnection connection in beam.GetConnections(this, jointDb))
                {
                    string type = connection.GetConnectionType();
                    // Only face and butt cuts are refreshed. They are the connection types whose
                    // cuts depend on the end-cut beams.
                    if (type.Equals("FaceCut", c) ||
                        type.Equals("ButtCut", c))
                    {
                        connectionsToUpdate.Add(connection);
                    }
                }
                // ensure these beams won't produce faulty cuts:
                beam.SetFront(0);
                beam.SetBack(0);
            }
            IConnection[] affected = connectionsToUpdate.ToArray();
            // The affected connections are sorted by priority, matching the order used in
            // UpdateConnections.
            Array.Sort(affected, (a, b) => a.GetPriority().CompareTo(b.GetPriority()));

            // update the affected connections:
            foreach (IConnection connection in affected)
            {
                _ = connection.Update();
            }

            AssemblyModel.QuickRebuild();
        }

        #endregion
    }
}
