/*
 * Reads a beam template from a CAD model file and exposes, for one beam id, its channel points,
 * its slot points with directions and its cross section. The three getters share lazily filled
 * caches. The first call to any of them runs Parse, which opens the file in the given CAD
 * instance, collects point features by name prefix and builds the section from named sketches.
 * Parse then closes the model and reactivates whichever model was active before. Later calls
 * return the cached results without touching the CAD instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenledex.Alu;
using Zenledex.AluArchive.Resources;
using Zenledex.Core;
using Zenledex.Core.ModelObjects;
using Zenledex.Sections;
using Zenledex.Sections.Exceptions;



namespace Zenledex.AluArchive.Internal
{
    
    internal class TemplateFile
    {
        private const string ChannelPointPrefix = "ChannelPoint";
        private const string SlotPointPrefix = "SlotPoint";
        private const string BlockSlotPointPrefix = "BlockSlotPoint";
        
        private const string SlotDirPrefix = "SlotDirection";
        private const string BlockSlotDirPrefix = "BlockSlotDirection";
        
        /// <summary>
        /// Each length equals its matching point prefix, so Substring leaves only the index suffix;
        /// for example, "ChannelPoint7" yields "7". Changing a prefix requires changing its length.
        /// </summary>
        private const int ChannelPrefixLength = 12;
        private const int SlotPrefixLength = 9;
        private const int BlockSlotPrefixLength = 14;
        
        private const string FirstSectionSketchName = "Outside";
        private const string SecondSectionSketchName = "Inside";
        
        private readonly FileInfo file;
        private readonly AluBeamId beamId;
        /// <summary>
        /// Absolute URI of the file, used only to tag FileFormatException errors.
        /// </summary>
        private readonly Uri uri;

        private HashSet<AluChannelData>? channels;
        private HashSet<AluSlotData>? slots;
        private Section? section;
        
        internal TemplateFile(FileInfo file, AluBeamId beamId)
        {
            this.file = file ?? throw new ArgumentNullException(nameof(file));
            this.beamId = beamId ?? throw new ArgumentNullException(nameof(beamId));
            uri = new Uri(file.FullName, UriKind.Absolute);
        }

        
        
        
        /// <summary>
        /// The returned set is the cached instance itself, so a caller that mutates it changes what
        /// later calls see.
        /// </summary>
        internal HashSet<AluChannelData> GetChannels(ICadInstance cadInstance)
        {
            if (channels == null) Parse(cadInstance);

            return channels!;
        }
        
        internal HashSet<AluSlotData> GetSlots(ICadInstance cadInstance)
        {
            if (slots == null) Parse(cadInstance);

            return slots!;
        }
    

        internal Section GetSection(ICadInstance cadInstance)
        {
            if (section == null) Parse(cadInstance);

            return section!;
        }





        
        /// <summary>
        /// The finally block closes the model and restores the previously active model even when
        /// parsing throws. If no model was active before, none is reactivated.
        /// </summary>
        private void Parse(ICadInstance cadInstance)
        {
            var previouslyActiveModel = cadInstance.GetActiveModel();
            var model = OpenFile(cadInstance);
            cadInstance.ActivateModel(model);
            try
            {
                ParseAxes(model);
                ParseSection(model);
            }
            finally
            {
                cadInstance.CloseModel(model);
                
                if (previouslyActiveModel != null)
                    cadInstance.ActivateModel(previouslyActiveModel);
            }
        }


        private IModel OpenFile(ICadInstance cadInstance)
        {
            try
            {
                // An ArgumentException from the CAD layer is reported as an
                // InvalidOperationException saying the template is not a model.
                return cadInstance.OpenModelFile(file, true, true);
            }
            catch (ArgumentException e)
            {
                throw new InvalidOperationException(InternalStrings.TemplateNotModel, e);
            }
        }
        
        
        private void ParseAxes(IModel model)
        {
            // Fresh sets are created on each parse. Because they are sets, entries that are equal
            // under the data types' equality are stored once.
            channels = new HashSet<AluChannelData>();
            slots = new HashSet<AluSlotData>();

            foreach (var feature in model.GetFeatures())
            {
                var name = feature.GetName();
                
                if (name.StartsWith(ChannelPointPrefix))
                {
                    var index = name.Substring(ChannelPrefixLength);

                    if (feature is not IPoint point)
                        throw new FileFormatException(uri, InternalStrings.TemplateInvalidAxisFeatures);
                    
                    var p = point.GetLocalPoint();
                    
                    var data = new AluChannelData(beamId, index, (p.X, p.Y));
                    
                    channels.Add(data);
                    continue;
                }

                // Names starting with "BlockSlotPoint" do not start with "SlotPoint", so the two
                // slot branches never overlap. Features matching none of the prefixes are ignored.
                if (name.StartsWith(SlotPointPrefix))
                {
                    ParseSlot(false);
                    continue;
                }
                
                if (name.StartsWith(BlockSlotPointPrefix))
                {
                    ParseSlot(true);
                    continue;
                }
                
                void ParseSlot(bool blocked)
                {
                    int prefixLength = blocked ? BlockSlotPrefixLength : SlotPrefixLength;
                    var index = name.Substring(prefixLength);

                    if (feature is not IPoint point)
                        throw new FileFormatException(uri, InternalStrings.TemplateInvalidAxisFeatures);
                    
                    var p = point.GetLocalPoint();
                    
                    var dirPrefix = blocked ? BlockSlotDirPrefix : SlotDirPrefix;
                    // The direction axis is found by pairing names: "SlotPoint3" needs
                    // "SlotDirection3" and "BlockSlotPoint3" needs "BlockSlotDirection3". A
                    // missing or non-axis feature is a format error.
                    var dirName = $"{dirPrefix}{index}";
                    
                    var axisDir = model
                        .GetFeatureByName(dirName) as IAxis
                            ?? throw new FileFormatException(uri, InternalStrings.TemplateMissingSlotDirection);
                    
                    var (axisP1, axisP2) = axisDir.GetLocalPoints();
                    // This is the unit vector from the first axis point to the second, of which
                    // only X and Y are kept; for example, points (1,1) and (1,4) give (0,1).
                    var dir = axisP2
                        .Subtract(axisP1)
                        .Normalize();
                    
                    var data = new AluSlotData(beamId, index, (p.X, p.Y), (dir.X, dir.Y), blocked);
                    
                    slots.Add(data);
                }
            }
        }
        
        
        private void ParseSection(IModel model)
        {
            
            // The "Outside" sketch is required and must be 2D. An "Inside" sketch is optional, and
            // its contours are appended after the outside ones to form one section.
            var firstSketch = model.GetFeatureByName(FirstSectionSketchName) as ISketch;

            if (firstSketch == null)
            {
                var msg = string.Format(
                    InternalStrings.TemplateMissingSketchWithName,
                    FirstSectionSketchName
                );
                throw new FileFormatException(uri, msg);
            }

            if (firstSketch.Is3D())
                throw new FileFormatException(uri, InternalStrings.TemplateSectionIs3D);
            
            try
            {
                var firstSection = new Sketch(firstSketch).GetSection(false);
                
                if (model.GetFeatureByName(SecondSectionSketchName) is ISketch secondSketch)
                {
                    if (secondSketch.Is3D())
                        throw new FileFormatException(uri, InternalStrings.TemplateSectionIs3D);
                
                    var secondSection = new Sketch(secondSketch).GetSection(false);

                    var joinedContours = firstSection.Contours.Concat(secondSection.Contours);
                    section = new Section(joinedContours);
                }
                else
                {
                    section = firstSection;
                }
            }
            catch (UnsupportedSegmentException e)
            {
                throw new FileFormatException(uri, InternalStrings.TemplateUnsupportedSegments, e);
            }
        }
    }
}
