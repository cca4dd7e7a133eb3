using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Zenledex.Core.ModelObjects;

namespace Zenledex.Alu
{
    /// <summary>
    /// Attribute of an AluBeam
    /// </summary>
    internal class AluBeamAttribute
    {
        /// <summary>
        /// Key of an AluBeam in XML
        /// </summary>
        private const string AluBeamKey = "AluBeam";

        /// <summary>
        /// Key of a list of ParallelMovement in XML
        /// </summary>
        private const string ParallelMovementsKey = "ParallelMovements";

        /// <summary>
        /// Key of the AssemblyUid of the last update.
        /// </summary>
        private const string AssemblyUidKey = "AssemblyUid";

        /// <summary>
        /// Name of the AluBeam attribute
        /// </summary>
        internal const string AttributeName = "KlAluBeam";

        /// <summary>
        /// The XML element
        /// </summary>
        private readonly XElement xml;

        /// <summary>
        /// Initializes a new instance of the <see cref="AluBeamAttribute"/> class.
        /// </summary>
        /// <param name="beamId">
        /// <paramref name="beamId"/> cannot be null.
        /// </param>
        /// <exception cref="System.ArgumentNullException"></exception>
        internal AluBeamAttribute(AluBeamId beamId, Guid assemblyUid)
        {
            // A new attribute holds only the beam id and the assembly uid; all other entries are
            // optional and are added later.
            if (beamId == null)
            {
                throw new ArgumentNullException(nameof(beamId));
            }

            this.xml = new XElement(
                AluBeamKey,
                beamId.ToXml(),
                new XElement(AssemblyUidKey, assemblyUid.ToString()));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AluBeamAttribute"/> class from an <see cref="IModelObject"/>.
        /// </summary>
        /// <param name="component">
        /// <paramref name="component"/> cannot be null and must be an <see cref="AluBeamAttribute"/> must exist.
        /// </param>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="InvalidAttributeException"></exception>
        internal AluBeamAttribute(IComponent component)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }
            IAttribute attribute = component.GetAttributeByName(AttributeName);
            if (attribute == null)
            {
                throw new ArgumentException(InternalStrings.ComponentNoBeam);
            }
            // Malformed stored XML is reported as InvalidAttributeException, so callers deal with
            // a single failure type for bad content.
            try
            {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'XElement.Parse(string)' is unsupported on: 'android', 'browser', 'ios', 'maccatalyst', 'tvos'
                this.xml = XElement.Parse(attribute.GetContent());
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'XElement.Parse(string)' is unsupported on: 'android', 'browser', 'ios', 'maccatalyst', 'tvos'
            }
            catch (XmlException e)
            {
                throw new InvalidAttributeException(e);
            }
        }

        /// <summary>
        /// Sets a new beam id value overriding an old value or adding it.
        /// </summary>
        /// <param name="beamId">
        /// <paramref name="beamId"/> cannot be null.
        /// </param>
        /// <exception cref="System.ArgumentNullException"></exception>
        internal void SetBeamId(AluBeamId beamId)
        {
            if (beamId == null)
            {
                throw new ArgumentNullException(nameof(beamId));
            }

            // Removing before adding keeps at most one AluBeamId element, so the setter also acts
            // as an insert.
            this.xml.Element("AluBeamId")?.Remove();
            this.xml.Add(beamId.ToXml());
        }

        /// <summary>
        /// Gets the beam id.
        /// </summary>
        /// <returns>
        /// The beam id.
        /// </returns>
        /// <exception cref="InvalidAttributeException"></exception>
        internal AluBeamId GetBeamId()
        {
            try
            {
                // A missing element is passed on as null; any ArgumentException this raises is
                // turned into InvalidAttributeException.
                return new AluBeamId(this.xml.Element("AluBeamId"));
            }
            catch (ArgumentException e)
            {
                throw new InvalidAttributeException(e);
            }
        }

        /// <summary>
        /// Sets the position source
        /// </summary>
        /// <param name="positionSource">The position source</param>
        internal void SetPositionSource(IPositionSource positionSource)
        {
            if (positionSource == null)
            {
                throw new ArgumentNullException(nameof(positionSource));
            }
            this.xml.Element("PositionSource")?.Remove();
            this.xml.Add(positionSource.ToXml());
        }

        /// <summary>
        /// Gets the position source
        /// </summary>
        /// <param name="currentAssembly">
        /// <paramref name="currentAssembly"/> cannot be null.
        /// </param>
        /// <returns>The position source</returns>
        internal IPositionSource? GetPositionSource(AluAssembly currentAssembly)
        {
            _ = currentAssembly ?? throw new ArgumentNullException(nameof(currentAssembly));
            XElement? xmlPositionSource = this.xml.Element("PositionSource");
            try
            {
                // A stored position source is always read back as a sketch line position, whatever
                // type wrote it; when the element is absent, null is returned.
                return xmlPositionSource != null ? new SketchLinePosition(xmlPositionSource, currentAssembly) : null;
            }
            catch (ArgumentException e)
            {
                throw new InvalidAttributeException(e);
            }
        }

        /// <summary>
        /// Overrides all entries in the AluBeam attribute regarding the parallel movement data or adds it
        /// </summary>
        /// <param name="parallelMovements">
        /// <paramref name="parallelMovements"/> cannot be null and cannot contain nulls.
        /// </param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        internal void SetParallelMovements(IList<IParallelMovement> parallelMovements)
        {
            if (parallelMovements == null)
            {
                throw new ArgumentNullException(nameof(parallelMovements));
            }
            // Every element is checked before the old list is removed, so invalid input leaves the
            // stored movements unchanged.
            if (parallelMovements.Any(m => m == null))
            {
                throw new ArgumentException(InternalStrings.CollectionElementNull);
            }

            // The whole list is replaced, not merged; an empty input still writes an empty
            // ParallelMovements element.
            this.xml.Element(ParallelMovementsKey)?.Remove();
            XElement xmlParallelMovements = new XElement(ParallelMovementsKey);
            foreach (IParallelMovement parallelMovement in parallelMovements)
            {
                xmlParallelMovements.Add(parallelMovement.ToXml());
            }
            this.xml.Add(xmlParallelMovements);
        }

        /// <summary>
        /// Gets the ParallelMovements entries
        /// </summary>
        /// <param name="database">
        /// <paramref name="database"/> cannot be null.
        /// </param>
        /// <returns>
        /// The ParallelMovements entries.
        /// </returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="InvalidAttributeException"></exception>
        internal List<IParallelMovement> GetParallelMovements(IBeamDb database)
        {
            if (database == null)
            {
                throw new ArgumentNullException(nameof(database));
            }

            XElement? xmlParallelMovements = this.xml.Element(ParallelMovementsKey);
            if (xmlParallelMovements != null)
            {
                // The order in the XML is kept, so movements come back in the order in which they
                // were set.
                return xmlParallelMovements.Elements("ParallelMovement")
                    .Select(e => this.LoadParallelMovement(e, database))
                    .ToList();
            }
            else
            {
                return new List<IParallelMovement>();
            }
        }

        private IParallelMovement LoadParallelMovement(XElement xmlParallelMovement, IBeamDb database)
        {
            // The Type attribute selects the concrete class; a missing or unknown type raises
            // InvalidAttributeException.
            string? type = xmlParallelMovement.Attribute("Type")?.Value;
            if (type == null)
            {
                throw new InvalidAttributeException(InternalStrings.InvalidOffsetType);
            }

            try
            {
                return type switch
                {
                    "AluChannelOffset" => new AluChannelData(xmlParallelMovement, database),
                    "AluSlotOffset" => new AluSlotData(xmlParallelMovement, database),
                    "AluSectionOffset" => new AluSectionOffset(xmlParallelMovement, database),
                    "SimpleRotation" => new SimpleRotation(xmlParallelMovement),
                    _ => throw new InvalidAttributeException(InternalStrings.InvalidOffsetType),
                };
            }
            catch (ArgumentException e)
            {
                throw new InvalidAttributeException(e);
            }
        }

        /// <summary>
        /// Sets the uid of the assembly which updated the beam last time.
        /// </summary>
        internal void SetAssemblyUid(Guid uid)
        {
            this.xml.Element(AssemblyUidKey)?.Remove();
            this.xml.Add(new XElement(AssemblyUidKey, uid.ToString()));
        }

        /// <summary>
        /// Gets the uid of the assembly which updated the beam last time.
        /// </summary>
        internal Guid GetAssemblyUid()
        {
            try
            {
                // When the element is missing, Value throws NullReferenceException, which is
                // caught below together with a malformed guid.
                return new Guid(this.xml.Element(AssemblyUidKey).Value);
            }
            catch (NullReferenceException e)
            {
                throw new InvalidAttributeException(e);
            }
            catch (FormatException e)
            {
                throw new InvalidAttributeException(e);
            }
        }

        /// <summary>
        /// Writes the XML to the component
        /// </summary>
        /// <param name="component">
        /// <paramref name="component"/> cannot be null.
        /// </param>
        /// <exception cref="System.ArgumentNullException"/>
        internal void Write(IComponent component)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }
            // The attribute is created on the component's model when it does not yet exist; the
            // XML is written unformatted.
            IAttribute attribute = component.GetAttributeByName(AttributeName) ?? component.GetModel().AddAttribute(AttributeName);
            attribute.SetContent(this.xml.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>
        /// Marks a beam end to be updated in the next run or removes this mark.
        /// </summary>
        /// <param name="beamEnd">
        /// <paramref name="beamEnd"/> must be a value of <see cref="BeamEnd"/>.
        /// </param>
        /// <param name="update">
        /// True to mark the end to be update in the next run, false to remove it.
        /// </param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        internal void SetEndUpdateMark(BeamEnd beamEnd, bool update)
        {
            // Both is rejected because each mark belongs to exactly one end; Front maps to
            // UpdateFrontEnd and every other accepted end to UpdateBackEnd.
            if (!Enum.IsDefined(typeof(BeamEnd), beamEnd) || beamEnd == BeamEnd.Both)
            {
                throw new ArgumentOutOfRangeException(nameof(beamEnd));
            }

            string key = beamEnd == BeamEnd.Front ? "UpdateFrontEnd" : "UpdateBackEnd";
            XElement? updateMark = this.xml.Element(key);
            // The mark is an empty element whose presence is the flag, so adding it twice or
            // removing a missing one changes nothing.
            if (update)
            {
                if (updateMark == null)
                {
                    this.xml.Add(new XElement(key));
                }
            }
            else
            {
                updateMark?.Remove();
            }
        }

        /// <summary>
        /// Gets a marker if a beam end should be updated in the next run or not.
        /// </summary>
        /// <param name="beamEnd">
        /// <paramref name="beamEnd"/> must be a value of <see cref="BeamEnd"/>.
        /// </param>
        /// <returns>
        /// True for requested update mark if it got marked.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        internal bool GetEndUpdateMark(BeamEnd beamEnd)
        {
            if (!Enum.IsDefined(typeof(BeamEnd), beamEnd) || beamEnd == BeamEnd.Both)
            {
                throw new ArgumentOutOfRangeException(nameof(beamEnd));
            }

            string key = beamEnd == BeamEnd.Front ? "UpdateFrontEnd" : "UpdateBackEnd";
            return this.xml.Element(key) != null;
        }

        /// <summary>
        /// Gets the front end offset
        /// </summary>
        /// <returns>
        /// The front end offset
        /// </returns>
        internal double GetFrontOffset()
        {
            // A missing or unparsable value reads as 0, so beams written before offsets were
            // stored behave as if they had no offset.
            string? value = this.xml.Element("FrontOffset")?.Value;
            // The invariant culture must match the setter, otherwise "1.5" written under one
            // culture could fail to parse or change value under another.
            if (value != null && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double offset))
            {
                return offset;
            }
            return 0;
        }

        /// <summary>
        /// Sets the front end offset
        /// </summary>
        internal void SetFrontOffset(double frontOffset)
        {
            // SetElementValue replaces the existing element in place or adds it when missing.
            this.xml.SetElementValue("FrontOffset", frontOffset.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Gets the back end offset
        /// </summary>
        /// <returns>
        /// The back end offset
        /// </returns>
        internal double GetBackOffset()
        {
            string? value = this.xml.Element("BackOffset")?.Value;
            if (value != null && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double offset))
            {
                return offset;
            }
            return 0;
        }

        /// <summary>
        /// Sets the back end offset
        /// </summary>
        internal void SetBackOffset(double backOffset)
        {
            this.xml.SetElementValue("BackOffset", backOffset.ToString(CultureInfo.InvariantCulture));
        }
    }
}
