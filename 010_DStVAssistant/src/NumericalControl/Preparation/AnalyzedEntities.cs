/*
 * Sorts assembly components, or given groups of bodies keyed by component, into NC part categories
 * for DStV output: steel beams, bent beams, plates, bodies recognised by shape detection, bodies
 * with user-supplied NC attributes, and bodies that could not be recognised. Both static entry
 * points create an instance through the private constructor, open a progress window, and send each
 * component through a chain of type checks. They attach part data (material, position number,
 * quantity) through CreatePartData and assign the six result lists on the instance only after all
 * work is done. A finally block closes the progress window even when an exception escapes, and
 * position numbers are looked up against the active assembly.
 */
#nullable disable
using DStVAssistant.NumericalControl.NcBeams;
using DStVAssistant.Settings;
using Zenledex.Core;
using Zenledex.Core.CompatibilityLayer.Geometry;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.GUI.Progress;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.MetaData.PositionNumbers;
using Zenledex.NumericalControl;
using Zenledex.NumericalControl.DSTV.Document;
using Zenledex.NumericalControl.ProfileDetection;
using Zenledex.Part;
using Zenledex.Part.Beams;
using Zenledex.Part.Beams.Bent;
using Zenledex.Part.Beams.Bent.New;
using Zenledex.Part.Beams.Allarel;
using Zenledex.Part.Equivalence;
using Zenledex.Part.StdParts;
using Zenledex.Types.Equivalence;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace DStVAssistant.NumericalControl.Preparation
{
    /// <summary>
    /// Holds the classified results of one analysis; instances come only from AnalyzeBodies or
    /// AnalyzeAssemblies because the constructor is private.
    /// </summary>
    public class AnalyzedEntities
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(
            typeof(AnalyzedEntities));

        /// <summary>
        /// Lives only for the duration of one analysis call and is reset to null in its finally
        /// block.
        /// </summary>
        private ProgressHandler progressHandler = null;

        /// <summary>
        /// Each entry pairs the NC wrapper with its source component; all six lists stay null until
        /// an analysis call has finished without an exception, because they are assigned as its
        /// last step.
        /// </summary>
        public List<(DStVNcBeam Beam, Component Comp)> WrappedBeams;
        public List<(BentNcBeam Beam, Component Comp)> WrappedBentBeams;
        public List<(DStVNcPlate Plate, Component Comp)> WrappedPlates;
        public List<(OwnedIdentifiedNcBeam Beam, Body Body, Component Comp)> IdentifiedBeams;
        /// <summary>
        /// The uint is the quantity: always 1 from AnalyzeBodies, the equivalence class size from
        /// AnalyzeAssemblies.
        /// </summary>
        public List<(Body Body, Component Comp, uint quantity)> UnidentifiedBodies;
        /// <summary>
        /// Bodies carrying an NC attribute skip shape detection and are collected here instead of
        /// in IdentifiedBeams or UnidentifiedBodies.
        /// </summary>
        public List<(UserProvidedNcBeam Beam, Body Body, Component Comp)> UserInfoProvided;

        /// <summary>
        /// Installs a default geometry provider in the static NumericalControl settings when none
        /// is set, so the detection and wrapper code used later has one; an existing provider is
        /// kept and is shared by every instance.
        /// </summary>
        private AnalyzedEntities ()
        {
            if (Zenledex.NumericalControl.Settings.GeometryProvider is null)
            {
                Zenledex.NumericalControl.Settings.GeometryProvider = new Zenledex.Core.CompatibilityLayer.Geometry.GeometryProvider();
            }
        }

        /// <summary>
        /// Never throws: a failed lookup is logged as a warning and 0 is returned, so the part ends
        /// up with position "0" instead of aborting the whole analysis.
        /// </summary>
        private static uint GetAssignedPosNumber(Component component, AssemblyDoc assemblyDoc)
        {
            uint posNumber = 0;
            try
            {
                posNumber = Manager.GetAssignedNumberInAssembly(component, assemblyDoc);
            }
            catch (Exception e)
            {
                log.Warn(e);
            }
            return posNumber;
        }

        /// <summary>
        /// Classifies each group of bodies by its owning component with a quantity of 1 per part,
        /// since no equal-part grouping happens here; resolution is only passed on to shape
        /// detection of single bodies.
        /// </summary>
        public static AnalyzedEntities AnalyzeBodies(List<IGrouping<Component, Body>> solidBodies, int resolution)
        {
            AssemblyDoc assembly = Zenledex.Core.Solidworks.ActiveAssembly;

            AnalyzedEntities analyzedEntities = new AnalyzedEntities();

            List<(DStVNcBeam, Component)> wrappedBeams = new List<(DStVNcBeam, Component)>();
            List<(BentNcBeam, Component)> wrappedBentBeams = new List<(BentNcBeam, Component)>();
            List<(DStVNcPlate, Component)> wrappedPlates = new List<(DStVNcPlate, Component)>();
            List<(OwnedIdentifiedNcBeam, Body, Component)> identified = new List<(OwnedIdentifiedNcBeam, Body, Component)>();
            List<(Body, Component, uint)> unidentified = new List<(Body, Component, uint)>();
            List<(UserProvidedNcBeam, Body, Component)> userProvidedInfo = new List<(UserProvidedNcBeam, Body, Component)>();

            var filteredComps = solidBodies.Where(group => !group.Key.IsSuppressed()).ToList();
            // The progress total is the sum of body counts over the unsuppressed groups, for
            // example groups with 1, 2 and 4 bodies give 7; beam, bent beam and plate components
            // advance it once per component, detected bodies once per body.
            analyzedEntities.progressHandler = new ProgressHandler(Zenledex.Core.Solidworks.GetWindowHandle(), "DStV Assistant", filteredComps.Aggregate(0, (acc, next) => acc + next.Count()));
            analyzedEntities.progressHandler.StartThread();
            try
            {
                List<IGrouping<Component, Body>> compsWithSMFeature = new List<IGrouping<Component, Body>>();
                List<IGrouping<Component, Body>> beamComps = new List<IGrouping<Component, Body>>();
                List<IGrouping<Component, Body>> bentBeamComps = new List<IGrouping<Component, Body>>();
                List<IGrouping<Component, Body>> plateComps = new List<IGrouping<Component, Body>>();
                List<IGrouping<Component, Body>> nonIdentifiableKlPartComps = new List<IGrouping<Component, Body>>();
                // The order of the checks decides the category: any sheet metal feature sends a
                // component to the unfold path even if a beam or plate check would also match. A
                // component that matches nothing and has a "KlPart" feature is put in no list and
                // yields no result.
                foreach (IGrouping<Component, Body> group in filteredComps)
                {
                    if (group.Key.GetSheetMetalFeatures().Any())
                    {
                        compsWithSMFeature.Add(group);
                    }
                    else if (BeamUtility.IsBaseBeam(group.Key))
                    {
                        beamComps.Add(group);
                    }
                    else if (BeamUtility.IsNewBentBeam(group.Key))
                    {
                        bentBeamComps.Add(group);
                    }
                    else if (Plate.CheckIsPlate(group.Key))
                    {
                        plateComps.Add(group);
                    }
                    else if (group.Key.GetFeatureByName("KlPart") is null)
                    {
                        nonIdentifiableKlPartComps.Add(group);
                    }
                }

                foreach (IGrouping<Component, Body> compWithBody in beamComps)
                {
                    // Any failure here drops the component silently: it is not retried by shape
                    // detection and does not advance progress.
                    try
                    {
                        SteelBeam beam = BeamUtility.LoadBeam(compWithBody.Key) as SteelBeam;
                        // Beams with alternate cut planes get the AlternateCut subclass; passing
                        // false matches AnalyzeAssemblies with usePartLevelBodies off.
                        DStVNcBeam dstvBeam = AlternateCutDStVNcBeam.HasAlternateCutPlanes(beam)
                            ? new AlternateCutDStVNcBeam(beam, false)
                            : new DStVNcBeam(beam, false);
                        dstvBeam.NcPartData = CreatePartData(compWithBody.Key, GetAssignedPosNumber(compWithBody.Key, assembly), 1);

                        wrappedBeams.Add((dstvBeam, compWithBody.Key));
                        analyzedEntities.progressHandler.StepFinished();
                    }
                    catch (Exception)
                    {
                        // Beam could not be detected as a steel beam
                    }
                }

                foreach (IGrouping<Component, Body> compWithBody in bentBeamComps)
                {
                    try
                    {
                        NewBentBeam beam = new NewBentBeam(compWithBody.Key);
                        BentNcBeam bentBeam = AlternateCutBentNcBeam.HasAlternateCutPlanes(beam)
                            ? new AlternateCutBentNcBeam(beam, false)
                            : new BentNcBeam(beam, false);
                        bentBeam.NcPartData = CreatePartData(compWithBody.Key, GetAssignedPosNumber(compWithBody.Key, assembly), 1);

                        wrappedBentBeams.Add((bentBeam, compWithBody.Key));
                        analyzedEntities.progressHandler.StepFinished();
                    }
                    catch (Exception e)
                    {
                        // Appending here is allowed because this list is only enumerated by a
                        // later loop; the bent beam component then gets per-body shape detection
                        // instead.
                        nonIdentifiableKlPartComps.Add(compWithBody);
                    }
                }

                foreach (IGrouping<Component, Body> compWithBody in plateComps)
                {
                    try
                    {
                        DStVNcPlate dstvPlate = new DStVNcPlate(new Zenledex.Part.Plate(compWithBody.Key), false);
                        dstvPlate.NcPartData = CreatePartData(compWithBody.Key, GetAssignedPosNumber(compWithBody.Key, assembly), 1);

                        wrappedPlates.Add((dstvPlate, compWithBody.Key));
                        analyzedEntities.progressHandler.StepFinished();
                    }
                    catch (Exception e)
                    {
                        // Same fallback as for bent beams: a plate that cannot be wrapped is
                        // retried body by body in the next loop.
                        nonIdentifiableKlPartComps.Add(compWithBody);
                    }
                }

                // Each body is classified on its own: an NC attribute takes precedence over shape
                // detection. A DetectionException means the shape was not recognised and is not
                // logged, while any other exception is logged first; both leave the body
                // unidentified. Every body advances progress once, whichever branch it took.
                foreach (IGrouping<Component, Body> compWithBodies in nonIdentifiableKlPartComps)
                {
                    Component comp = compWithBodies.Key;
                    foreach (Body b in compWithBodies)
                    {
                        if (NCAttribute.HasNCAttribute(b))
                        {
                            userProvidedInfo.Add((new UserProvidedNcBeam(comp, b, 1), b, comp));
                        }
                        else
                        {
                            try
                            {
                                OwnedIdentifiedNcBeam idPart = new OwnedIdentifiedNcBeam(new CommonBody(b), resolution, comp);
                                idPart.SetPartData(CreatePartData(comp, GetAssignedPosNumber(comp, assembly), 1));

                                identified.Add((idPart, b, comp));
                            }
                            catch (DetectionException)
                            {
                                unidentified.Add((b, comp, 1));
                            }
                            catch (Exception e)
                            {
                                log.Warn(e);
                                unidentified.Add((b, comp, 1));
                            }
                        }
                        analyzedEntities.progressHandler.StepFinished();
                    }
                }

                foreach (IGrouping<Component, Body> compWithBodies in compsWithSMFeature)
                {
                    Component comp = compWithBodies.Key;

                    // Bodies are read from the component after unfolding rather than from the
                    // group, so detection sees the bodies as they are after UnfoldSheetPart and
                    // their count may differ from the one used for the progress total.
                    SheetHandling.UnfoldSheetPart(comp);
                    foreach (Body b in comp.GetBodies())
                    {
                        if (NCAttribute.HasNCAttribute(b))
                        {
                            userProvidedInfo.Add((new UserProvidedNcBeam(comp, b, 1), b, comp));
                        }
                        else
                        {
                            try
                            {
                                OwnedIdentifiedNcBeam idPart = new OwnedIdentifiedNcBeam(new CommonBody(b), resolution, comp);
                                idPart.SetPartData(CreatePartData(comp, GetAssignedPosNumber(comp, assembly), 1));

                                identified.Add((idPart, b, comp));
                            }
                            catch (DetectionException)
                            {
                                unidentified.Add((b, comp, 1));
                            }
                            catch (Exception e)
                            {
                                log.Warn(e);
                                unidentified.Add((b, comp, 1));
                            }
                        }
                        analyzedEntities.progressHandler.StepFinished();
                    }
                }

                // Results become visible only here; an exception earlier leaves all six fields
                // null, while the finally block still closes the progress window.
                analyzedEntities.WrappedBeams = wrappedBeams;
                analyzedEntities.WrappedBentBeams = wrappedBentBeams;
                analyzedEntities.WrappedPlates = wrappedPlates;
                analyzedEntities.IdentifiedBeams = identified;
                analyzedEntities.UnidentifiedBodies = unidentified;
                analyzedEntities.UserInfoProvided = userProvidedInfo;

                return analyzedEntities;
            }
            finally
            {
                // Runs on return and on exception alike, so the progress window never outlives the
                // call.
                analyzedEntities.progressHandler?.Close();
                analyzedEntities.progressHandler = null;
            }
        }

        /// <summary>
        /// Analyses every part component of the given assemblies, processing one representative per
        /// equivalence class and using the class size as quantity. usePartLevelBodies chooses
        /// part-context or assembly-context bodies and is passed to every wrapper. Unlike
        /// AnalyzeBodies, failures while wrapping beams, bent beams or plates are not caught and
        /// end the whole call.
        /// </summary>
        public static AnalyzedEntities AnalyzeAssemblies(bool usePartLevelBodies, int resolution, params AssemblyDoc[] assemblies)
        {
            // Position numbers come from this active assembly even when other assemblies are
            // passed in.
            AssemblyDoc assembly = Zenledex.Core.Solidworks.ActiveAssembly;

            AnalyzedEntities analyzedEntities = new AnalyzedEntities();

            List<(DStVNcBeam, Component)> wrappedBeams = new List<(DStVNcBeam, Component)>();
            List<(BentNcBeam, Component)> wrappedBentBeams = new List<(BentNcBeam, Component)>();
            List<(DStVNcPlate, Component)> wrappedPlates = new List<(DStVNcPlate, Component)>();
            List<(OwnedIdentifiedNcBeam, Body, Component)> identified = new List<(OwnedIdentifiedNcBeam, Body, Component)>();
            List<(Body, Component, uint)> unidentified = new List<(Body, Component, uint)>();
            List<(UserProvidedNcBeam, Body, Component)> userProvidedInfo = new List<(UserProvidedNcBeam, Body, Component)>();

            // Sub-assemblies and standard parts are dropped before the user filter from
            // FilterSettings is applied, so only these components reach equivalence detection.
            List<Component> components = assemblies
                .SelectMany(assem => assem.GetComponents(false))
                .Where((comp) => !comp.IsAssembly &&
                                !StandardPartUtility.CheckIsStdPart(comp))
                .Where(FilterSettings.Instance.ApplyFilter)
                .ToList();

            // Every quantity below is the size of a class built here, so the UseEqualPartDetection
            // setting passed as the second argument directly affects the quantities written to the
            // part data.
            var equivClassifier = new EqDetection(
                components,
                !GeneralSettings.Instance.UseEqualPartDetection);

            // create progress handler
            int progrSize =
                equivClassifier.GetBeamClasses().Count() +
                equivClassifier.GetBentBeamClasses().Count() +
                equivClassifier.GetExternalClasses().Select(eqclass => eqclass.Representative.GetBodies().Count())
                    .Aggregate(0, (acc, next) => acc + next);
            // The total counts one step per beam class, one per bent beam class and one per body
            // of each external class representative; for example 2 beam classes, 1 bent beam class
            // and representatives with 3 and 1 bodies give 7.
            analyzedEntities.progressHandler = new ProgressHandler(Zenledex.Core.Solidworks.GetWindowHandle(), "DStV Assistant", progrSize);
            analyzedEntities.progressHandler.StartThread();
            try
            {
                var componentsByPosNumber = components
                    .Where(comp => comp.GetFeatureByName("KlPart") is null)
                    .GroupBy(comp => GetAssignedPosNumber(comp, assembly))
                    .ToList();

                // Steel Profiles
                foreach (IEqClass<Component> eqclass in equivClassifier.GetBeamClasses())
                {
                    // A class of five equal components yields one wrapper with quantity 5; the
                    // uint casts below carry the same count into user-provided and unidentified
                    // entries.
                    int equalParts = eqclass.Count();
                    Component comp = eqclass.Representative;
                    // A beam class whose representative has sheet metal features is unfolded and
                    // handled body by body like an external class; each body advances progress and
                    // the class advances once more after the branch.
                    if (eqclass.Representative.GetSheetMetalFeatures().Any())
                    {
                        SheetHandling.UnfoldSheetPart(comp);
                        var bodies = usePartLevelBodies ? comp.GetBodiesInPartContext() : comp.GetBodies();
                        foreach (Body b in bodies)
                        {
                            if (NCAttribute.HasNCAttribute(b))
                            {
                                userProvidedInfo.Add((new UserProvidedNcBeam(comp, b, (uint)equalParts), b, comp));
                            }
                            else
                            {
                                try
                                {
                                    OwnedIdentifiedNcBeam idPart = new OwnedIdentifiedNcBeam(new CommonBody(b), resolution, comp);
                                    idPart.SetPartData(CreatePartData(comp, GetAssignedPosNumber(comp, assembly), equalParts));

                                    identified.Add((idPart, b, comp));
                                }
                                catch (DetectionException)
                                {
                                    unidentified.Add((b, comp, (uint)equalParts));
                                }
                                catch (Exception e)
                                {
                                    log.Warn(e);
                                    unidentified.Add((b, comp, (uint)equalParts));
                                }
                            }
                            analyzedEntities.progressHandler.StepFinished();
                        }
                    }
                    else
                    {
                        // A plain steel profile is wrapped directly; an exception from loading or
                        // wrapping propagates out of the method.
                        SteelBeam beam = BeamUtility.LoadBeam(comp) as SteelBeam;
                        var ncBeam = AlternateCutDStVNcBeam.HasAlternateCutPlanes(beam) ?
                                              new AlternateCutDStVNcBeam(beam, usePartLevelBodies) :
                                              new DStVNcBeam(beam, usePartLevelBodies);
                        ncBeam.NcPartData = CreatePartData(comp, GetAssignedPosNumber(comp, assembly), equalParts);

                        wrappedBeams.Add((ncBeam, comp));
                    }
                    analyzedEntities.progressHandler.StepFinished();
                }

                // Bent Beams
                foreach (IEqClass<Component> eqclass in equivClassifier.GetNewBentBeamClasses())
                {
                    int equalParts = eqclass.Count();
                    Component comp = eqclass.Representative;

                    NewBentBeam beam = new NewBentBeam(comp);
                    BentNcBeam bentBeam;
                    // Alternate cut planes select the AlternateCut subclass; both variants are
                    // stored under the BentNcBeam type.
                    if (AlternateCutBentNcBeam.HasAlternateCutPlanes(beam))
                    {
                        bentBeam = new AlternateCutBentNcBeam(beam, usePartLevelBodies);
                    }
                    else
                    {
                        bentBeam = new BentNcBeam(beam, usePartLevelBodies);
                    }
                    bentBeam.NcPartData = CreatePartData(comp, GetAssignedPosNumber(comp, assembly), equalParts);
                    wrappedBentBeams.Add((bentBeam, comp));
                    analyzedEntities.progressHandler.StepFinished();
                }

                // Plates
                foreach (IEqClass<Component> eqclass in equivClassifier.GetPlateClasses())
                {
                    int equalParts = eqclass.Count();
                    Component comp = eqclass.Representative;
                    // One plate wrapper per equivalence class, built from the representative
                    // component only.
                    DStVNcPlate plate = new DStVNcPlate(new Zenledex.Part.Plate(comp), usePartLevelBodies);
                    plate.NcPartData = CreatePartData(comp, GetAssignedPosNumber(comp, assembly), equalParts);

                    wrappedPlates.Add((plate, comp));
                    analyzedEntities.progressHandler.StepFinished();
                }

                // Unidentifiable parts
                foreach (IEqClass<Component> eqclass in equivClassifier.GetExternalClasses())
                {
                    int equalParts = eqclass.Count();
                    Component comp = eqclass.Representative;
                    // Sheet metal parts are unfolded first, but unlike the beam path every
                    // representative goes through per-body detection regardless of sheet metal
                    // features.
                    if (eqclass.Representative.GetSheetMetalFeatures().Any())
                    {
                        SheetHandling.UnfoldSheetPart(comp);
                    }
                    var bodies = usePartLevelBodies ? comp.GetBodiesInPartContext() : comp.GetBodies();
                    foreach (Body b in bodies)
                    {
                        // As in AnalyzeBodies, an NC attribute takes precedence over shape
                        // detection, and expected DetectionExceptions are not logged while other
                        // exceptions are.
                        if (NCAttribute.HasNCAttribute(b))
                        {
                            userProvidedInfo.Add((new UserProvidedNcBeam(comp, b, (uint)equalParts), b, comp));
                        }
                        else
                        {
                            try
                            {
                                OwnedIdentifiedNcBeam idPart = new OwnedIdentifiedNcBeam(new CommonBody(b), resolution, comp);
                                idPart.SetPartData(CreatePartData(comp, GetAssignedPosNumber(comp, assembly), equalParts));

                                identified.Add((idPart, b, comp));
                            }
                            catch (DetectionException)
                            {
                                unidentified.Add((b, comp, (uint)equalParts));
                            }
                            catch (Exception e)
                            {
                                log.Warn(e);
                                unidentified.Add((b, comp, (uint)equalParts));
                            }
                        }
                        analyzedEntities.progressHandler.StepFinished();
                    }
                }

                // Results are assigned only after all classes have been processed, leaving the
                // fields null if anything above threw.
                analyzedEntities.WrappedBeams = wrappedBeams;
                analyzedEntities.WrappedBentBeams = wrappedBentBeams;
                analyzedEntities.WrappedPlates = wrappedPlates;
                analyzedEntities.IdentifiedBeams = identified;
                analyzedEntities.UnidentifiedBodies = unidentified;
                analyzedEntities.UserInfoProvided = userProvidedInfo;

                return analyzedEntities;
            }
            finally
            {
                // Closes the progress window on both normal return and propagated exceptions.
                analyzedEntities.progressHandler?.Close();
                analyzedEntities.progressHandler = null;
            }
        }

        /// <summary>
        /// Builds the part data shared by every category: the material name comes from the
        /// component's part document via GetMaterialName("default"), the position number is turned
        /// into culture-independent text (a failed lookup gives "0"), and the int quantity, always
        /// 1 or a class size here, is cast to uint.
        /// </summary>
        private static PartData CreatePartData(Component beam, uint posNumber, int quantity)
        {
            PartData part = new PartData();
            part.Material = beam.GetModelDoc().ToPartDoc().GetMaterialName("default");
            part.PositionNumber = posNumber.ToString(CultureInfo.InvariantCulture);
            part.Quantity = (uint)quantity;

            return part;
        }
    }
}
