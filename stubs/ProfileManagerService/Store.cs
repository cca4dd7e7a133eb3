// Stand-in for the Profile Manager REST service behind 025: the data the service keeps, held in memory.
using ProfileManager;
using ProfileManager.Models.Bracing;
using ProfileManager.Models.CustomJoints;
using ProfileManager.Models.EdgeSheet;
using ProfileManager.Models.Facade;
using ProfileManager.Models.Misc.Preset;
using ProfileManager.Models.Misc.Template;
using ProfileManager.Models.Profile;
using System.Collections.Generic;
using System.Linq;
using Dimension = ProfileManager.Models.Profile.Dimension;

namespace ProfileManagerService
{
    public class Store
    {
        private int nextId = 1;
        public int NewId() => nextId++;

        public List<BeamIdentifier> BeamIdentifiers = new List<BeamIdentifier>();
        public List<Beam> Beams = new List<Beam>();
        public List<Standard> Standards = new List<Standard>();
        public List<Dimension> Dimensions = new List<Dimension>();
        public List<Setting> Settings = new List<Setting>();
        public List<Preset> Presets = new List<Preset>();
        public List<Template> Templates = new List<Template>();
        public List<FacadeIdentifier> FacadeIdentifiers = new List<FacadeIdentifier>();
        public List<FacadeElement> FacadeElements = new List<FacadeElement>();
        public List<EdgeSheetIdentifier> EdgeSheetIdentifiers = new List<EdgeSheetIdentifier>();
        public List<EdgeSheetElement> EdgeSheetElements = new List<EdgeSheetElement>();
        public List<Bracing> Bracings = new List<Bracing>();
        public List<CustomConnectionData> CustomConnections = new List<CustomConnectionData>();

        /// <summary>Adds a beam, joining its identifier (by ID, else by type and series), standards and dimensions (by name).</summary>
        public Beam AddBeam(Beam beam)
        {
            var posted = beam.BeamIdentifier;
            var identifier = BeamIdentifiers.FirstOrDefault(BI => (beam.IdentifierID != null && BI.ID == beam.IdentifierID)
                || (posted != null && BI.Type == posted.Type && BI.Series == posted.Series));
            if (identifier == null)
            {
                identifier = posted ?? new BeamIdentifier();
                identifier.ID = NewId();
                identifier.Beams = new List<Beam>();
                foreach (var BS in identifier.BeamStandards)
                {
                    BS.Standard = Standards.FirstOrDefault(S => S.Name == BS.Standard.Name) ?? AddStandard(BS.Standard.Name);
                    BS.StandardID = BS.Standard.ID;
                    BS.IdentifierID = identifier.ID;
                }
                BeamIdentifiers.Add(identifier);
            }
            beam.ID = NewId();
            beam.BeamIdentifier = identifier;
            beam.IdentifierID = identifier.ID;
            foreach (var BD in beam.BeamDimensions)
            {
                BD.Dimension = Dimensions.FirstOrDefault(D => D.Name == BD.Dimension.Name) ?? AddDimension(BD.Dimension);
                BD.DimensionID = BD.Dimension.ID;
                BD.BeamID = beam.ID;
            }
            Beams.Add(beam);
            return beam;
        }

        private Standard AddStandard(string name)
        {
            var standard = new Standard { ID = NewId(), Name = name };
            Standards.Add(standard);
            return standard;
        }

        private Dimension AddDimension(Dimension dimension)
        {
            dimension.ID = NewId();
            Dimensions.Add(dimension);
            return dimension;
        }

        public IEnumerable<string> NormsOf(BeamIdentifier identifier) => identifier.BeamStandards.Select(BS => BS.Standard.Name);

        public bool IsFavorite(BeamIdentifier identifier) => Beams.Any(B => B.IdentifierID == identifier.ID && B.IsFavorite);

        /// <summary>Value of a beam dimension as a number, or null when the beam has no such dimension.</summary>
        public static double? DimensionValue(Beam beam, string name)
        {
            var value = beam.BeamDimensions.FirstOrDefault(BD => BD.Dimension?.Name == name)?.Value;
            return double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : (double?)null;
        }

        /// <summary>Adds a preset, joining its identifier (by type name) and data definitions (by name and type).</summary>
        public Preset AddPreset(Preset preset)
        {
            preset.ID = NewId();
            var typeName = preset.PresetIdentifier?.TypeName;
            preset.PresetIdentifier = Presets.Select(P => P.PresetIdentifier).FirstOrDefault(PI => PI.TypeName == typeName)
                ?? new PresetIdentifier { ID = NewId(), TypeName = typeName };
            preset.IdentifierID = preset.PresetIdentifier.ID;
            SetPresetDatas(preset, preset.PresetDatas);
            Presets.Add(preset);
            return preset;
        }

        public void SetPresetDatas(Preset preset, ICollection<PresetData> datas)
        {
            preset.PresetDatas = (datas ?? new List<PresetData>()).ToList();
            foreach (var PD in preset.PresetDatas)
            {
                PD.Data = Presets.SelectMany(P => P.PresetDatas).Select(D => D.Data).FirstOrDefault(D => D.Name == PD.Data.Name && D.Type == PD.Data.Type)
                    ?? new ProfileManager.Models.Misc.Preset.Data { ID = NewId(), Name = PD.Data.Name, Type = PD.Data.Type };
                PD.DataID = PD.Data.ID;
                PD.PresetID = preset.ID;
            }
        }

        /// <summary>Adds a template, joining its identifier by type name.</summary>
        public Template AddTemplate(Template template)
        {
            template.ID = NewId();
            var typeName = template.TemplateIdentifier?.TypeName;
            template.TemplateIdentifier = Templates.Select(T => T.TemplateIdentifier).FirstOrDefault(TI => TI.TypeName == typeName)
                ?? new TemplateIdentifier { ID = NewId(), TypeName = typeName };
            template.IdentifierID = template.TemplateIdentifier.ID;
            template.TemplateDatas = template.TemplateDatas ?? new List<TemplateData>();
            foreach (var TD in template.TemplateDatas)
                TD.TemplateID = template.ID;
            Templates.Add(template);
            return template;
        }

        /// <summary>Adds a facade size, joining its series by ID, else by series name.</summary>
        public FacadeElement AddFacade(FacadeElement element)
        {
            var posted = element.FacadeIdentifier;
            var identifier = FacadeIdentifiers.FirstOrDefault(FI => (element.IdentifierID != null && FI.ID == element.IdentifierID)
                || (posted != null && FI.Series == posted.Series));
            if (identifier == null)
                identifier = AddFacadeIdentifier(posted ?? new FacadeIdentifier());
            element.ID = NewId();
            element.FacadeIdentifier = identifier;
            element.IdentifierID = identifier.ID;
            foreach (var FD in element.FacadeDimensions)
            {
                FD.ID = NewId();
                FD.ElementID = element.ID;
            }
            FacadeElements.Add(element);
            return element;
        }

        public FacadeIdentifier AddFacadeIdentifier(FacadeIdentifier identifier)
        {
            identifier.ID = NewId();
            identifier.FacadeElements = null;
            FacadeIdentifiers.Add(identifier);
            return identifier;
        }

        /// <summary>Adds an edge sheet size, joining its series by ID, else by series name.</summary>
        public EdgeSheetElement AddEdgeSheet(EdgeSheetElement element)
        {
            var posted = element.EdgeSheetIdentifier;
            var identifier = EdgeSheetIdentifiers.FirstOrDefault(EI => (element.IdentifierID != null && EI.ID == element.IdentifierID)
                || (posted != null && EI.Series == posted.Series));
            if (identifier == null)
            {
                identifier = posted ?? new EdgeSheetIdentifier();
                identifier.ID = NewId();
                EdgeSheetIdentifiers.Add(identifier);
            }
            element.ID = NewId();
            element.EdgeSheetIdentifier = identifier;
            element.IdentifierID = identifier.ID;
            foreach (var ESD in element.EdgeSheetDimensions)
            {
                ESD.ElementID = element.ID;
                if (ESD.Dimension != null && ESD.Dimension.ID == null)
                    ESD.Dimension.ID = NewId();
                ESD.DimensionID = ESD.Dimension?.ID;
            }
            EdgeSheetElements.Add(element);
            return element;
        }

        public Bracing AddBracing(Bracing bracing)
        {
            bracing.ID = NewId();
            Bracings.Add(bracing);
            return bracing;
        }
    }
}
