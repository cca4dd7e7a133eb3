/*
 * Tracks sketch segments that other parts of the add-in depend on, tagged with connection
 * identifiers, so that later geometry changes can be detected per sketch. One handler exists per
 * assembly, cached in a static dictionary by the assembly's UID and created on first request. Its
 * constructor loads earlier state from an XML attribute feature named UpdateCheckAttribute in the
 * active assembly. Registering or deregistering through the static helpers changes the in-memory
 * SketchData and SegmentData tree and then calls Save, which rebuilds the whole XML and replaces
 * the attribute. The static IsIgnoreUpdates and FunctionIsDisabled flags gate these paths.
 */
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Sketches;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Zenledex.Core.Tools
{
    /// <summary>
    /// Instances are only created through GetUpdateNotificationHandler, because the constructor is
    /// private and registers itself in HandlerCollection.
    /// </summary>
    public class UpdateNotificationHandler
    {
        /// <summary>
        /// Holds the attribute feature last read or written. Save deletes it and replaces it with a
        /// fresh one, so it is never updated in place.
        /// </summary>
        private XmlAttribute xmlAttribute;
        /// <summary>
        /// Keyed by the hex string of the sketch feature's persist reference, the same value that
        /// SketchData.Identifier holds.
        /// </summary>
        private Dictionary<string, SketchData> ObservableSketches = new Dictionary<string, SketchData>();
        /// <summary>
        /// Returns false for a sketch that was never registered. Otherwise it returns true if any
        /// of its observed segments has moved since its baseline was taken.
        /// </summary>
        public bool CheckForChanges( Sketch sketch )
        {
            string SketchIdentifier = PersistReference.Create(sketch.ToFeature()).ToHexString();
            if( ObservableSketches.ContainsKey(SketchIdentifier) )
            {
                return ObservableSketches[SketchIdentifier].CheckForChanges(sketch);
            }
            return false;
        }

        public static bool UserWasNotified = false;

        /// <summary>
        /// The instance is registered before Load runs, so the dictionary entry exists even if
        /// loading logs an error and leaves ObservableSketches empty. The key comes from
        /// GetOrCreateUid, matching the lookup in GetUpdateNotificationHandler.
        /// </summary>
        private UpdateNotificationHandler()
        {
            string AssemblyID = ((AssemblyDoc)Solidworks.ActiveDoc).GetOrCreateUid();
            HandlerCollection[AssemblyID] = this;
            Load();
        }
        public static void Clear()
        {
            UserWasNotified = false;
        }

        /// <summary>
        /// Holds one handler per assembly UID. No entry is removed anywhere in this class, so a
        /// handler stays cached for the rest of the session.
        /// </summary>
        static Dictionary<string,UpdateNotificationHandler> HandlerCollection = new Dictionary<string, UpdateNotificationHandler>();

        /// <summary>
        /// When true, ReloadHandler, GetUpdateNotificationHandler and every register, deregister,
        /// load and save path return without doing anything.
        /// </summary>
        public static bool IsIgnoreUpdates = false;

        /// <summary>
        /// Blocks the same paths as IsIgnoreUpdates except ReloadHandler, which checks only
        /// IsIgnoreUpdates. Even there, the Save and Load it calls still return early when this
        /// flag is set.
        /// </summary>
        public static bool FunctionIsDisabled = false;
        /// <summary>
        /// Writes the active assembly's handler to its attribute and reads it back. Afterwards
        /// every segment baseline equals the current geometry, because Save stores the live start
        /// and end points and Load takes them as LoadedStart and LoadedEnd. Handlers of other
        /// assemblies are skipped, and the first exception stops the loop after it is logged.
        /// </summary>
        public static void ReloadHandler()
        {
            if( !IsIgnoreUpdates )
                foreach( var h in HandlerCollection )
                {
                    // When the cast yields null, the null-conditional gives null. No dictionary
                    // key can equal null, so every entry is skipped.
                    if( h.Key != ( (AssemblyDoc)Solidworks.ActiveDoc )?.GetUid() )
                    {
                        continue;
                    }
                    try
                    {
                        // Save must come first. Load only adds or overwrites entries from the XML,
                        // so saving first means the reloaded entries replace the in-memory ones
                        // with the same data but fresh baselines.
                        h.Value.Save();
                        h.Value.Load();
                    }
                    catch( Exception ex )
                    {
                        LogService.Error(ex.Message , nameof(ReloadHandler));
                        LogService.Error(ex.StackTrace, nameof(ReloadHandler));
                        return;
                    }
                }
        }

        /// <summary>
        /// Names of the top-level XML elements. Save and Load spell out the same strings directly.
        /// </summary>
        public class LookUp
        {
            public const string RootName = "UpdateCheckAttribute";
            public const string Sketches = "Sketches";
        }

        /// <summary>
        /// Returns null when either flag is set, when no assembly is active, or when IsWca reports
        /// true for it. Otherwise it returns the cached handler for the assembly's UID or builds a
        /// new one, which the constructor registers and loads.
        /// </summary>
        public static UpdateNotificationHandler GetUpdateNotificationHandler()
        {
            if( !IsIgnoreUpdates && !FunctionIsDisabled )
            {
                var assembly = ( (AssemblyDoc)Solidworks.ActiveDoc );

                if( assembly != null && !assembly.IsWca() )
                {
                    string AssemblyID = ( (AssemblyDoc)Solidworks.ActiveDoc ).GetOrCreateUid();

                    if( HandlerCollection.ContainsKey(AssemblyID) )
                    {
                        return HandlerCollection[AssemblyID];
                    }
                    else
                    {
                        return new UpdateNotificationHandler();
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Rebuilds entries from the attribute feature of the active assembly. Existing entries are
        /// overwritten by identifier but not cleared first. Errors are logged and swallowed, which
        /// keeps whatever was loaded up to that point.
        /// </summary>
        private void Load()
        {
            if( !IsIgnoreUpdates && !FunctionIsDisabled )
            {
                try
                {
                    if( Solidworks.ActiveAssembly != null )
                    {
                        // If the feature is missing, xmlAttribute keeps its earlier value, so a
                        // handler that has already saved reads back through its own attribute
                        // reference.
                        var attr = Solidworks.ActiveAssembly.GetFeatureByName("UpdateCheckAttribute");

                        if( attr != null )
                        {
                            xmlAttribute = attr.GetAsSpecificFeature<XmlAttribute>();
                        }

                        if( xmlAttribute != null )
                        {
                            XElement sketches = xmlAttribute.XmlTree.Descendants("Sketches").FirstOrDefault();

                            if( sketches != null )
                            {
                                foreach( var item in sketches.Descendants("SketchData") )
                                {
                                    var Sketch = new SketchData(item);
                                    // A sketch whose persist reference no longer resolves is
                                    // dropped here, and so it is also left out of the next Save.
                                    if( Sketch.Sketch == null )
                                    {
                                        continue;
                                    }
                                    ObservableSketches[Sketch.Identifier] = Sketch;
                                }
                            }
                        }
                    }
                }
                catch( Exception ex )
                {
                    LogService.Error(ex.Message , nameof( Load ));
                    LogService.Error(ex.StackTrace , nameof( Load ));
                    return;
                }
            }
        }
        /// <summary>
        /// Adds the segment's sketch to ObservableSketches on first use and records the connection
        /// on the segment. A null segment, or one without a sketch, is ignored. Nothing is
        /// persisted here; callers call Save.
        /// </summary>
        public void RegisterSektchSegment( SketchSegment segment , string ConnectionIdentifier )
        {
            if( !IsIgnoreUpdates && !FunctionIsDisabled )
            {
                Sketch sketch = segment?.GetSketch();

                if( sketch != null )
                {
                    string SketchIdentifier = PersistReference.Create(sketch.ToFeature()).ToHexString();

                    if( ObservableSketches.ContainsKey(SketchIdentifier) )
                    {
                        ObservableSketches[SketchIdentifier].RegisterSketchSegment(segment , ConnectionIdentifier);
                    }
                    else
                    {
                        // A new SketchData computes the same identifier as SketchIdentifier above,
                        // so the entry lands under the key that was just checked.
                        var s = new SketchData(sketch);
                        s.RegisterSketchSegment(segment , ConnectionIdentifier);
                        ObservableSketches[s.Identifier] = s;
                    }
                }
            }
        }
        /// <summary>
        /// Single-segment form. It registers through the active assembly's handler and saves at
        /// once, so each call rewrites the attribute.
        /// </summary>
        public static void RegisterSketchSegementStatic( SketchSegment segment , string ConnectionIdentifier )
        {
            if( !IsIgnoreUpdates && !FunctionIsDisabled )
            {
                var notificationHandler = GetUpdateNotificationHandler();

                if( notificationHandler != null )
                {
                    notificationHandler.RegisterSektchSegment(segment , ConnectionIdentifier);
                    notificationHandler.Save();
                }
            }
        }
        /// <summary>
        /// Batch form that saves only once, after all segments are registered, instead of rewriting
        /// the attribute for each segment.
        /// </summary>
        public static void RegisterSketchSegementStatic( IEnumerable<SketchSegment> segments , string ConnectionIdentifier )
        {
            if( !IsIgnoreUpdates && !FunctionIsDisabled )
            {
                var notificationHandler = GetUpdateNotificationHandler();

                if( notificationHandler != null )
                {
                    foreach( var segment in segments )
                    {
                        notificationHandler.RegisterSektchSegment(segment , ConnectionIdentifier);
                    }
                    notificationHandler.Save();
                }
            }
        }
        /// <summary>
        /// Removes a connection through the active assembly's handler and persists the result.
        /// Sketches left without connections are dropped before saving.
        /// </summary>
        public static void DeRegisterConnection( string ConnectionIdentifier )
        {
            if( !IsIgnoreUpdates && !FunctionIsDisabled )
            {
                var notificationHandler = GetUpdateNotificationHandler();

                if( notificationHandler != null )
                {
                    notificationHandler.DeRegister(ConnectionIdentifier);
                    notificationHandler.Save();
                }
            }
        }
        /// <summary>
        /// Works in two passes. First, each sketch using the connection drops it from its segments
        /// and from its own list. Then sketches with no connections left are removed. The keys are
        /// copied with ToList because removing from a dictionary while enumerating it would throw.
        /// </summary>
        public void DeRegister( string ConnectionIdentifier )
        {
            if( !IsIgnoreUpdates && !FunctionIsDisabled )
            {
                foreach( var item in ObservableSketches
                     .Where(OS => OS.Value.Connections.Contains(ConnectionIdentifier))
                     .Select(OS => OS.Value) )
                {
                    item.DeRegisterConnection(ConnectionIdentifier);
                }

                foreach( var item in ObservableSketches
                    .Where(OS => OS.Value.Connections.Count == 0)
                    .Select(OS => OS.Key).ToList() )
                {
                    ObservableSketches.Remove(item);
                }
            }
        }

        /// <summary>
        /// Serialises every observed sketch under UpdateCheckAttribute/Sketches. It then deletes
        /// the old attribute feature and creates a new one in the active assembly that holds the
        /// tree. Failures are logged and swallowed.
        /// </summary>
        internal void Save()
        {
            if( !IsIgnoreUpdates && !FunctionIsDisabled )
            {
                try
                {
                    XElement Root = new XElement("UpdateCheckAttribute");

                    XElement SketchList = new XElement("Sketches");

                    foreach( var item in ObservableSketches )
                    {
                        SketchList.Add(item.Value.CreateSaveElement());
                    }

                    Root.Add(SketchList);

                    if( xmlAttribute != null )
                    {
                        xmlAttribute.Delete();
                    }

                    xmlAttribute = XmlAttribute.CreateAttributeInAssembly(Solidworks.ActiveAssembly , "UpdateCheckAttribute");

                    xmlAttribute.XmlTree = Root;
                }
                catch( Exception ex )
                {
                    LogService.Error(ex.Message , nameof(Save));
                    LogService.Error(ex.StackTrace , nameof(Save));
                    return;
                }
            }
        }

        /// <summary>
        /// Per-sketch record holding the watched segments, keyed by their persist-reference hex
        /// string, and the union of the connection identifiers of those segments.
        /// </summary>
        internal class SketchData
        {
            internal string Identifier;
            internal Sketch Sketch;
            internal Dictionary<string,SegmentData> ObservedSegements = new Dictionary<string, SegmentData>();
            /// <summary>
            /// Can hold repeats after RegisterSketchSegment, which appends without checking.
            /// DeRegisterConnection removes every copy, and the XML constructor applies Distinct.
            /// </summary>
            internal List<string> Connections = new List<string>();

            static class LookUp
            {
                internal const string RootName = "SketchData";
                internal const string AssemblyID = "AssemblyID";
                internal const string Segments = "Segments";
                internal const string SketchPersistRef = "SketchPersistReference";
            }

            internal static readonly Version CurrentVersion = new Version(0,1);

            internal SketchData( Sketch sketch )
            {
                Sketch = sketch;
                Identifier = PersistReference.Create(Sketch.ToFeature()).ToHexString();
            }
            /// <summary>
            /// The segment is looked up by its own persist reference. An existing entry gains the
            /// connection; otherwise a new SegmentData captures the segment's current endpoints as
            /// its baseline.
            /// </summary>
            internal void RegisterSketchSegment( SketchSegment sketchSegment , string ConnectionIdentifier )
            {
                string SegmentID = PersistReference.Create(sketchSegment).ToHexString();
                if( ObservedSegements.ContainsKey(SegmentID) )
                {
                    ObservedSegements[SegmentID].AddConnection(ConnectionIdentifier);
                }
                else
                {
                    SegmentData s = new SegmentData(sketchSegment , ConnectionIdentifier);
                    ObservedSegements[s.Identifier] = s; 
                }
                Connections.Add(ConnectionIdentifier);
            }
            /// <summary>
            /// Uses the same two-pass pattern as the handler's DeRegister, one level down: strip
            /// the connection from the segments, drop segments left with none, then remove every
            /// occurrence from the sketch's list.
            /// </summary>
            internal void DeRegisterConnection( string ConnID )
            {
                foreach( var item in ObservedSegements
                         .Where(OS => OS.Value.Connections.Contains(ConnID))
                         .Select(OS => OS.Value) )
                {
                    item.RemoveConnection(ConnID);
                }

                foreach( var item in ObservedSegements
                    .Where(OS => OS.Value.Connections.Count == 0)
                    .Select(OS => OS.Key).ToList() )
                {
                    ObservedSegements.Remove(item);
                }

                Connections.RemoveAll(conn => conn == ConnID);
            }

            /// <summary>
            /// Accepts either a SketchData element or any ancestor that contains one, and uses the
            /// first match. If none is found, all fields keep their defaults, so Sketch is null and
            /// Load skips the entry.
            /// </summary>
            internal SketchData( XElement element )
            {
                if( element.Name != LookUp.RootName )
                {
                    var el = element.Descendants(LookUp.RootName).FirstOrDefault();
                    if( el != null )
                    {
                        element = el;
                    }
                }

                if( element.Name == LookUp.RootName )
                {
                    string assID = element.Descendants(LookUp.AssemblyID).FirstOrDefault()?.Value;
                    string SketchIdentifier = element.Descendants(LookUp.SketchPersistRef).FirstOrDefault()?.Value;
                    Identifier = SketchIdentifier;
                    // The sketch is resolved from the stored feature persist reference. If that
                    // fails, Sketch stays null, which Load treats as a stale entry.
                    var feature = PersistReference.FromHexString(SketchIdentifier).GetObject<Feature>();
                    Sketch = feature?.GetAsSpecificFeature<Sketch>();

                    var segments = element.Descendants(LookUp.Segments).FirstOrDefault();
                    if( segments != null )
                    {
                        foreach( var item in segments.Descendants("SegmentData") )
                        {
                            var segData = new SegmentData(item);
                            // The sketch's connection list is rebuilt from the segments' lists
                            // rather than stored separately in the XML.
                            foreach( var conn in segData.Connections )
                            {
                                Connections.Add(conn);
                            }

                            ObservedSegements[segData.Identifier]  = segData;
                        }
                    }
                }

                Connections = Connections.Distinct().ToList();
            }
            /// <summary>
            /// Produces a SketchData element with the version as its text, followed by AssemblyID,
            /// Segments and SketchPersistReference children, which is the layout the XML
            /// constructor reads. The assembly UID comes from the active document at save time.
            /// </summary>
            internal XElement CreateSaveElement()
            {
                string AssemblyID = ( (AssemblyDoc)Solidworks.ActiveDoc ).GetOrCreateUid();
                XElement Root = new XElement(LookUp.RootName , CurrentVersion.ToString());

                Root.Add(new XElement(LookUp.AssemblyID , AssemblyID));

                XElement SegmentList = new XElement(LookUp.Segments);
                foreach( var item in ObservedSegements )
                {
                    SegmentList.Add(item.Value.CreateSaveElement());
                }
                Root.Add(SegmentList);

                Root.Add(new XElement(LookUp.SketchPersistRef , Identifier));

                return Root;
            }
            /// <summary>
            /// Returns true at the first observed segment whose IsChanged is true. With no
            /// segments, it returns false.
            /// </summary>
            internal bool CheckForChanges( Sketch sketch )
            {
                bool changed = false;
                foreach( var item in ObservedSegements )
                {
                    changed = item.Value.IsChanged;
                    if( changed )
                    {
                        break;
                    }
                }
                return changed;
            }
        }
        /// <summary>
        /// Watches one sketch segment. LoadedStart and LoadedEnd are the baseline, while Start and
        /// End read the live segment on every access, so comparing the two reveals movement.
        /// </summary>
        internal class SegmentData
        {
            SketchSegment SketchSegment;
            internal string Identifier;
            internal Numerics.Point LoadedStart;
            internal Numerics.Point LoadedEnd;
            internal Numerics.Point Start
            {
                get
                {
                    return GetStart();
                }
            }
            private Numerics.Point GetStart()
            {
                var points = SketchSegment.GetPoints();
                return points.Item1;
            }

            internal Numerics.Point End
            {
                get
                {
                    return GetEnd();
                }
            }
            private Numerics.Point GetEnd()
            {
                var points = SketchSegment.GetPoints();
                return points.Item2;
            }
            internal bool IsChanged
            {
                get
                {
                    return CheckIfIsChanged();
                }
            }
            /// <summary>
            /// Each endpoint is compared separately, with a tolerance of 1e-6 in the same units as
            /// the points. For example, a start point moved from (0,0) to (0.0005,0) gives a
            /// distance of 5e-4, which is above 1e-6, so the segment counts as changed; a drift of
            /// 1e-9 does not.
            /// </summary>
            internal bool CheckIfIsChanged()
            {
                if( Start.DistanceTo(LoadedStart) > 1e-6 )
                {
                    return true;
                }

                if( End.DistanceTo(LoadedEnd) > 1e-6 )
                {
                    return true;
                }

                return false;
            }
            /// <summary>
            /// The setter is private because AddConnection replaces the list with a de-duplicated
            /// copy.
            /// </summary>
            internal List<string> Connections { get; private set; } = new List<string>();

            static class LookUp
            {
                internal const string RootName = "SegmentData";
                internal const string Connections = "Connections";
                internal const string ConnectionEntry = "ConnectionEntry";
                internal const string StartPoint = "StartPoint";
                internal const string EndPoint = "EndPoint";
                internal const string AssemblyID = "AssemblyID";
                internal const string PersistSegment = "PersistSegment";
            }
            internal static readonly Version CurrentVersion = new Version(0,1);

            /// <summary>
            /// Baselines are taken from the live segment here, so a newly registered segment
            /// reports no change until its geometry moves.
            /// </summary>
            internal SegmentData( SketchSegment segment , string ConnectionID )
            {
                SketchSegment = segment;
                Connections.Add(ConnectionID);
                LoadedEnd = End;
                LoadedStart = Start;
                Identifier = PersistReference.Create(SketchSegment).ToHexString();

            }
            /// <summary>
            /// The Contains check already stops this call from adding a repeat. The Distinct pass
            /// also clears repeats that came in from XML.
            /// </summary>
            internal void AddConnection( string ConnectionID )
            {
                if( !Connections.Contains(ConnectionID) )
                {
                    Connections.Add(ConnectionID);
                }
                Connections = Connections.Distinct().ToList();
            }
            internal void RemoveConnection( string ConnectionID )
            {
                if( Connections.Contains(ConnectionID) )
                {
                    Connections.Remove(ConnectionID);
                }
            }
            /// <summary>
            /// Mirrors SketchData's XML constructor. It takes the first SegmentData element when
            /// given an ancestor, reads the connection entries, takes the baseline points from the
            /// StartPoint and EndPoint attributes of PersistSegment, and resolves the segment from
            /// that element's text within the stored assembly UID.
            /// </summary>
            internal SegmentData( XElement element )
            {
                if( element.Name != LookUp.RootName )
                {
                    var el = element.Descendants(LookUp.RootName).FirstOrDefault();
                    if( el != null )
                    {
                        element = el;
                    }
                }

                if( element.Name == LookUp.RootName )
                {
                    string assID = element.Descendants(LookUp.AssemblyID).FirstOrDefault()?.Value;
                    var conns = element.Descendants(LookUp.Connections).FirstOrDefault();
                    if( conns != null )
                    {
                        foreach( XElement item in conns.Descendants(LookUp.ConnectionEntry) )
                        {
                            Connections.Add(item.Value);
                        }
                    }
                    Numerics.Point.TryParse(element.Descendants(LookUp.PersistSegment).FirstOrDefault()?.Attribute(LookUp.StartPoint)?.Value , out LoadedStart);
                    Numerics.Point.TryParse(element.Descendants(LookUp.PersistSegment).FirstOrDefault()?.Attribute(LookUp.EndPoint)?.Value , out LoadedEnd);

                    var SegmentRef = element.Descendants(LookUp.PersistSegment).FirstOrDefault();

                    if( SegmentRef != null )
                    {
                        // Identifier comes from the element's text, which excludes its attributes,
                        // so it is the hex string alone.
                        SketchSegment = PersistReference.FromHexString(SegmentRef.Value).GetObject<SketchSegment>(assID);
                        Identifier = SegmentRef.Value;
                    }
                }
            }
            /// <summary>
            /// Writes the live Start and End rather than the loaded baseline, so the next Load
            /// treats the geometry at save time as unchanged.
            /// </summary>
            internal XElement CreateSaveElement()
            {
                string AssemblyID = ( (AssemblyDoc)Solidworks.ActiveDoc ).GetOrCreateUid();
                XElement Root = new XElement(LookUp.RootName , CurrentVersion.ToString());

                Root.Add(new XElement(LookUp.AssemblyID , AssemblyID));

                XElement ConnList = new XElement(LookUp.Connections);

                foreach( var conn in Connections )
                {
                    ConnList.Add(new XElement(LookUp.ConnectionEntry , conn));
                }

                Root.Add(ConnList);

                XElement SegementRef = new XElement(LookUp.PersistSegment , Identifier);
                SegementRef.SetAttributeValue(LookUp.StartPoint , Start.ToString());
                SegementRef.SetAttributeValue(LookUp.EndPoint , End.ToString());

                Root.Add(SegementRef);

                return Root;
            }
        }
    }
}
