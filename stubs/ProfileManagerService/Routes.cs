// Stand-in for the Profile Manager REST service behind 025: the routes the client calls, over the Store.
using Newtonsoft.Json;
using ProfileManager;
using ProfileManager.Models.Bracing;
using ProfileManager.Models.CustomJoints;
using ProfileManager.Models.EdgeSheet;
using ProfileManager.Models.Facade;
using ProfileManager.Models.Misc.Preset;
using ProfileManager.Models.Misc.Template;
using ProfileManager.Models.Profile;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ProfileManagerService
{
    public static class Routes
    {
        public static void Register(Server s, Store db)
        {
            RegisterBeams(s, db);
            RegisterPresets(s, db);
            RegisterTemplates(s, db);
            RegisterFacades(s, db);
            RegisterEdgeSheets(s, db);
            RegisterBracings(s, db);
            RegisterCustomJoints(s, db);
            s.Map("GET", "api/settings/{}", r => Reply.OkOrNotFound(db.Settings.FirstOrDefault(S => S.Name == r[0])));
            s.Map("PUT", "api/settings/{}", r =>
            {
                db.Settings.RemoveAll(S => S.Name == r[0]);
                db.Settings.Add(new Setting { Name = r[0], Value = r.Json<Setting>().Value });
                return Reply.NoContent;
            });
        }

        /// <summary>Adds the items of every JSON file under the folder of the first argument; 404 when there is no such folder.</summary>
        private static Reply ImportFolder<T>(Request r, Action<T> add)
        {
            if (!Directory.Exists(r.Path(0)))
                return new Reply(404);
            Directory.GetFiles(r.Path(0), "*.json", SearchOption.AllDirectories).OrderBy(F => F)
                .SelectMany(F => JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(F), Server.JsonSettings)).ToList().ForEach(add);
            return Reply.NoContent;
        }

        private static void RegisterBeams(Server s, Store db)
        {
            IEnumerable<BeamIdentifier> favoriteIds() => db.BeamIdentifiers.Where(db.IsFavorite);
            bool inRange(Beam B, Request r, int i) =>
                Store.DimensionValue(B, "h") is double h && h >= r.Double(i) && h <= r.Double(i + 1)
                && Store.DimensionValue(B, "b") is double w && w >= r.Double(i + 2) && w <= r.Double(i + 3);
            bool byName(Beam B, string name) => (B.BeamIdentifier.Series + " " + B.Size).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0;

            s.Map("GET", "api/user/standard", r => Reply.Ok(db.BeamIdentifiers.SelectMany(db.NormsOf).Distinct()));
            s.Map("GET", "api/user/standard/Favorite", r => Reply.Ok(favoriteIds().SelectMany(db.NormsOf).Distinct()));
            s.Map("GET", "api/user/Type", r => Reply.Ok(db.BeamIdentifiers.Select(BI => BI.Type).Distinct()));
            s.Map("GET", "api/user/Type/Favorite", r => Reply.Ok(favoriteIds().Select(BI => BI.Type).Distinct()));
            s.Map("GET", "api/user/Type/Favorite/{}", r => Reply.Ok(favoriteIds().Where(BI => db.NormsOf(BI).Contains(r[0])).Select(BI => BI.Type).Distinct()));
            s.Map("GET", "api/user/Type/GetSeriesByType/{}", r => Reply.Ok(db.BeamIdentifiers.Where(BI => BI.Type == r[0]).Select(BI => BI.Series).Distinct()));
            s.Map("GET", "api/user/Type/GetSizesByTypeAndSeries/{}/{}", r => Reply.Ok(db.Beams.Where(B => B.BeamIdentifier.Type == r[0] && B.BeamIdentifier.Series == r[1]).Select(B => B.Size)));
            s.Map("GET", "api/user/Type/GetBeamByTypeSeriesAndSize/{}/{}/{}", r => Reply.OkOrNotFound(db.Beams.FirstOrDefault(B => B.BeamIdentifier.Type == r[0] && B.BeamIdentifier.Series == r[1] && B.Size == r[2])));
            s.Map("GET", "api/user/Type/{}", r => Reply.Ok(db.BeamIdentifiers.Where(BI => db.NormsOf(BI).Contains(r[0])).Select(BI => BI.Type).Distinct()));

            s.Map("GET", "api/user/beamidentifier/DistinctBySeries", r => Reply.Ok(db.BeamIdentifiers.GroupBy(BI => BI.Series).Select(G => G.First())));
            s.Map("GET", "api/user/beamidentifier/Favorite", r => Reply.Ok(favoriteIds()));
            s.Map("GET", "api/user/beamidentifier/ByNorm/{}", r => Reply.Ok(db.BeamIdentifiers.Where(BI => db.NormsOf(BI).Contains(r[0]))));
            s.Map("GET", "api/user/beamidentifier/FavoriteByNorm/{}", r => Reply.Ok(favoriteIds().Where(BI => db.NormsOf(BI).Contains(r[0]))));
            s.Map("GET", "api/user/beamidentifier/ByType/{}", r => Reply.Ok(db.BeamIdentifiers.Where(BI => BI.Type == r[0])));
            s.Map("GET", "api/user/beamidentifier/FavoriteByType/{}", r => Reply.Ok(favoriteIds().Where(BI => BI.Type == r[0])));
            s.Map("GET", "api/user/beamidentifier/ByNormAndType/{}/{}", r => Reply.Ok(db.BeamIdentifiers.Where(BI => db.NormsOf(BI).Contains(r[0]) && BI.Type == r[1])));
            s.Map("GET", "api/user/beamidentifier/FavoriteByNormAndType/{}/{}", r => Reply.Ok(favoriteIds().Where(BI => db.NormsOf(BI).Contains(r[0]) && BI.Type == r[1])));
            s.Map("DELETE", "api/user/beamidentifier/{}", r =>
            {
                db.Beams.RemoveAll(B => B.IdentifierID == r.Int(0));
                return db.BeamIdentifiers.RemoveAll(BI => BI.ID == r.Int(0)) > 0 ? Reply.NoContent : new Reply(404);
            });
            s.Map("POST", "api/user/import/ReadBeamsFromDirectory/{}", r => ImportFolder<Beam>(r, B => db.AddBeam(B)));

            s.Map("GET", "api/user/beam/ByName/{}", r => Reply.Ok(db.Beams.Where(B => byName(B, r[0]))));
            s.Map("GET", "api/user/beam/FavoriteByName/{}", r => Reply.Ok(db.Beams.Where(B => B.IsFavorite && byName(B, r[0]))));
            s.Map("GET", "api/user/beam/ByNameAndBetweenWidthAndHeight/{}/{}/{}/{}/{}", r => Reply.Ok(db.Beams.Where(B => byName(B, r[0]) && inRange(B, r, 1))));
            s.Map("GET", "api/user/beam/FavoriteByNameAndBetweenWidthAndHeight/{}/{}/{}/{}/{}", r => Reply.Ok(db.Beams.Where(B => B.IsFavorite && byName(B, r[0]) && inRange(B, r, 1))));
            s.Map("GET", "api/user/beam/ByIdentifier/{}", r => Reply.Ok(db.Beams.Where(B => B.IdentifierID == r.Int(0))));
            s.Map("GET", "api/user/beam/FullByIdentifier/{}", r => Reply.Ok(db.Beams.Where(B => B.IdentifierID == r.Int(0))));
            s.Map("GET", "api/user/beam/FavoriteByIdentifier/{}", r => Reply.Ok(db.Beams.Where(B => B.IsFavorite && B.IdentifierID == r.Int(0))));
            s.Map("GET", "api/user/beam/ByIdentifierBetweenWidthAndHeight/{}/{}/{}/{}/{}", r => Reply.Ok(db.Beams.Where(B => B.IdentifierID == r.Int(0) && inRange(B, r, 1))));
            s.Map("GET", "api/user/beam/FavoriteByIdentifierBetweenWidthAndHeight/{}/{}/{}/{}/{}", r => Reply.Ok(db.Beams.Where(B => B.IsFavorite && B.IdentifierID == r.Int(0) && inRange(B, r, 1))));
            s.Map("GET", "api/user/beam/{}", r => Reply.OkOrNotFound(db.Beams.FirstOrDefault(B => B.ID == r.Int(0))));
            s.Map("POST", "api/user/beam", r => Reply.Ok(db.AddBeam(r.Json<Beam>())));
            s.Map("PUT", "api/user/beam/Favorite/{}/{}", r =>
            {
                var beam = db.Beams.FirstOrDefault(B => B.ID == r.Int(0));
                if (beam == null)
                    return new Reply(404);
                beam.IsFavorite = bool.Parse(r[1]);
                return Reply.NoContent;
            });
            s.Map("PUT", "api/user/beam/{}", r =>
            {
                if (db.Beams.RemoveAll(B => B.ID == r.Int(0)) == 0)
                    return new Reply(404);
                var beam = db.AddBeam(r.Json<Beam>());
                beam.ID = r.Int(0);
                beam.BeamDimensions.ToList().ForEach(BD => BD.BeamID = beam.ID);
                return Reply.NoContent;
            });
            s.Map("DELETE", "api/user/beam/{}", r => db.Beams.RemoveAll(B => B.ID == r.Int(0)) > 0 ? Reply.NoContent : new Reply(404));
        }

        private static void RegisterPresets(Server s, Store db)
        {
            IEnumerable<Preset> ofType(string type) => db.Presets.Where(P => P.PresetIdentifier.TypeName == type);
            void dump(IEnumerable<Preset> presets, string file) =>
                new XElement("Presets", presets.Select(P => P.CreateSaveElement())).Save(file);

            s.Map("GET", "api/misc/preset/presetidentifier/GetPresetIdentifierTypes", r => Reply.Ok(db.Presets.Select(P => P.PresetIdentifier.TypeName).Distinct()));
            s.Map("GET", "api/misc/preset/preset/GetPresetNamesByType/{}", r => Reply.Ok(ofType(r[0]).Select(P => P.Name)));
            s.Map("GET", "api/misc/preset/preset/GetPresetByTypeAndName/{}/{}", r => Reply.OkOrNotFound(ofType(r[0]).FirstOrDefault(P => P.Name == r[1])));
            s.Map("GET", "api/misc/preset/preset/GetPresetsByType/{}", r => Reply.Ok(ofType(r[0])));
            s.Map("GET", "api/misc/preset/preset/GetPresetsByTypeAndDataValue/{}/{}/{}", r =>
                Reply.Ok(ofType(r[0]).Where(P => P.PresetDatas.Any(PD => PD.Data.Name == r[1] && PD.Value == r[2]))));
            s.Map("POST", "api/misc/preset/preset", r =>
            {
                var preset = r.Json<Preset>();
                if (ofType(preset.PresetIdentifier?.TypeName).Any(P => P.Name == preset.Name))
                    return new Reply(409);
                return Reply.Ok(db.AddPreset(preset));
            });
            s.Map("PUT", "api/misc/preset/preset/PutPreset/{}", r =>
            {
                var stored = db.Presets.FirstOrDefault(P => P.ID == r.Int(0));
                if (stored == null)
                    return new Reply(404);
                var preset = r.Json<Preset>();
                stored.Name = preset.Name;
                db.SetPresetDatas(stored, preset.PresetDatas);
                return Reply.NoContent;
            });
            s.Map("DELETE", "api/misc/preset/preset/DeletePreset/{}", r => db.Presets.RemoveAll(P => P.ID == r.Int(0)) > 0 ? Reply.NoContent : new Reply(404));
            s.Map("GET", "api/misc/preset/preset/DeleteAllPreset", r => { db.Presets.Clear(); return Reply.NoContent; });
            s.Map("GET", "api/misc/preset/preset/CreateDump/{}", r => { dump(db.Presets, r.Path(0)); return Reply.NoContent; });
            s.Map("GET", "api/misc/preset/preset/CreateDumpOfType/{}/{}", r => { dump(ofType(r[0]), r.Path(1)); return Reply.NoContent; });
            s.Map("GET", "api/misc/preset/preset/ReadDump/{}", r =>
            {
                foreach (var element in XElement.Load(r.Path(0)).Elements("Preset"))
                {
                    if (!Preset.TryParse(element, out var preset))
                        continue;
                    var stored = ofType(preset.PresetIdentifier?.TypeName).FirstOrDefault(P => P.Name == preset.Name);
                    if (stored != null)
                        db.SetPresetDatas(stored, preset.PresetDatas);
                    else
                        db.AddPreset(preset);
                }
                return Reply.NoContent;
            });
        }

        private static void RegisterTemplates(Server s, Store db)
        {
            IEnumerable<Template> ofType(string type) => db.Templates.Where(T => T.TemplateIdentifier.TypeName == type);

            s.Map("GET", "api/misc/template/templateidentifier/GetTemplateIdentifierTypes", r => Reply.Ok(db.Templates.Select(T => T.TemplateIdentifier.TypeName).Distinct()));
            s.Map("GET", "api/misc/template/template/GetTemplateNamesByType/{}", r => Reply.Ok(ofType(r[0]).Select(T => T.Name)));
            s.Map("GET", "api/misc/template/template/GetTemplateByTypeAndName/{}/{}", r => Reply.OkOrNotFound(ofType(r[0]).FirstOrDefault(T => T.Name == r[1])));
            s.Map("GET", "api/misc/template/template/GetTemplatesByType/{}", r => Reply.Ok(ofType(r[0])));
            s.Map("GET", "api/misc/template/template/GetDefaultTemplatesByType/{}", r => Reply.Ok(ofType(r[0]).Where(T => T.IsDefaultPart)));
            s.Map("POST", "api/misc/template/template", r =>
            {
                var template = r.Json<Template>();
                if (ofType(template.TemplateIdentifier?.TypeName).Any(T => T.Name == template.Name))
                    return new Reply(409);
                return Reply.Ok(db.AddTemplate(template));
            });
            s.Map("PUT", "api/misc/template/template/PutTemplate/{}", r =>
            {
                var stored = db.Templates.FirstOrDefault(T => T.ID == r.Int(0));
                if (stored == null)
                    return new Reply(404);
                var template = r.Json<Template>();
                stored.Name = template.Name;
                stored.IsDefaultPart = template.IsDefaultPart;
                stored.TemplateDatas = template.TemplateDatas ?? new List<TemplateData>();
                return Reply.NoContent;
            });
            s.Map("DELETE", "api/misc/template/template/DeleteTemplate/{}", r => db.Templates.RemoveAll(T => T.ID == r.Int(0)) > 0 ? Reply.NoContent : new Reply(404));
        }

        private static void RegisterFacades(Server s, Store db)
        {
            bool favorite(FacadeIdentifier FI) => db.FacadeElements.Any(FE => FE.IdentifierID == FI.ID && FE.IsFavorite);
            string field(FacadeIdentifier FI, string key) => key == "Type" ? FI.FacadeSheetType.ToString() : key == "Standard" ? FI.Standard : FI.Category;
            // The route name tells the filter: "Favorite" and the fields after "By", joined by "And", in the order of the arguments.
            void identifiers(string name)
            {
                var keys = name.Contains("By") ? name.Substring(name.IndexOf("By") + 2).Split(new[] { "And" }, StringSplitOptions.None) : new string[0];
                s.Map("GET", "api/facade/user/facadeidentifier/" + name + string.Concat(keys.Select(_ => "/{}")), r =>
                    Reply.Ok(db.FacadeIdentifiers.Where(FI => (!name.Contains("Favorite") || favorite(FI))
                        && keys.Select((key, i) => field(FI, key) == r[i]).All(b => b)).ToList()));
            }
            foreach (var name in new[] { "GetFacadeIdentifier", "GetFacadeIdentifierByType", "GetFacadeIdentifierByStandard", "GetFacadeIdentifierByTypeAndStandard",
                "GetFavoriteFacadeIdentifier", "GetFavoriteFacadeIdentifierByType", "GetFavoriteFacadeIdentifierByStandard", "GetFavoriteFacadeIdentifierByTypeAndStandard",
                "GetIdentifierByCategory", "GetFavoriteIdentifierByCategory", "GetIdentifierByCategoryAndStandard", "GetFavoriteIdentifierByCategoryAndStandard" })
                identifiers(name);

            s.Map("GET", "api/facade/user/facade/GetFacades", r => Reply.Ok(db.FacadeElements));
            s.Map("GET", "api/facade/user/facade/GetFavoriteFacades", r => Reply.Ok(db.FacadeElements.Where(FE => FE.IsFavorite)));
            s.Map("GET", "api/facade/user/facade/GetFacadeByID/{}", r => Reply.OkOrNotFound(db.FacadeElements.FirstOrDefault(FE => FE.ID == r.Int(0))));
            s.Map("GET", "api/facade/user/facade/GetFacadeBySeriesAndSizeBytes/{}/{}", r =>
                Reply.OkOrNotFound(db.FacadeElements.FirstOrDefault(FE => FE.FacadeIdentifier.Series == r.Bytes(0) && FE.Size == r.Bytes(1))));
            s.Map("GET", "api/facade/user/facade/ByFacadeIdentifier/{}", r => Reply.Ok(db.FacadeElements.Where(FE => FE.IdentifierID == r.Int(0))));
            s.Map("GET", "api/facade/user/facade/FullFacadeByFacadeIdentifier/{}", r => Reply.Ok(db.FacadeElements.Where(FE => FE.IdentifierID == r.Int(0))));
            s.Map("GET", "api/facade/user/facade/FavoriteByFacadeIdentifier/{}", r => Reply.Ok(db.FacadeElements.Where(FE => FE.IsFavorite && FE.IdentifierID == r.Int(0))));
            s.Map("GET", "api/facade/user/facade/GetDimensionsByFacadeIdendtifier/{}", r => Reply.Ok(db.FacadeElements.Where(FE => FE.IdentifierID == r.Int(0)).SelectMany(FE => FE.FacadeDimensions)));
            s.Map("POST", "api/facade/user/facade", r => Reply.Ok(db.AddFacade(r.Json<FacadeElement>())));
            s.Map("PUT", "api/facade/user/facade/AddFacade/{}", r =>
            {
                var stored = db.FacadeElements.FirstOrDefault(FE => FE.ID == r.Int(0));
                if (stored == null)
                    return new Reply(404);
                var element = r.Json<FacadeElement>();
                stored.Size = element.Size;
                stored.IsFavorite = element.IsFavorite;
                stored.FacadeDimensions = element.FacadeDimensions;
                return Reply.NoContent;
            });
            s.Map("DELETE", "api/facade/user/facade/{}", r => db.FacadeElements.RemoveAll(FE => FE.ID == r.Int(0)) > 0 ? Reply.NoContent : new Reply(404));
            s.Map("POST", "api/facade/user/facadeidentifier", r => Reply.Ok(db.AddFacadeIdentifier(r.Json<FacadeIdentifier>())));
            Func<Request, Reply> edit = r =>
            {
                var index = db.FacadeIdentifiers.FindIndex(FI => FI.ID == r.Int(0));
                if (index < 0)
                    return new Reply(404);
                var identifier = r.Json<FacadeIdentifier>();
                identifier.ID = r.Int(0);
                db.FacadeIdentifiers[index] = identifier;
                db.FacadeElements.Where(FE => FE.IdentifierID == identifier.ID).ToList().ForEach(FE => FE.FacadeIdentifier = identifier);
                return Reply.NoContent;
            };
            s.Map("PUT", "api/facade/user/facadeidentifier/EditFacadeIdentifier/{}", edit);
            s.Map("PUT", "api/facade/user/facadeidentifier/{}", edit);
            s.Map("DELETE", "api/facade/user/facadeidentifier/{}", r =>
            {
                db.FacadeElements.RemoveAll(FE => FE.IdentifierID == r.Int(0));
                return db.FacadeIdentifiers.RemoveAll(FI => FI.ID == r.Int(0)) > 0 ? Reply.NoContent : new Reply(404);
            });
            s.Map("GET", "api/facade/user/Category/GetCategories", r => Reply.Ok(db.FacadeIdentifiers.Select(FI => FI.Category).Distinct()));
            s.Map("GET", "api/facade/user/Standard/GetStandards", r => Reply.Ok(db.FacadeIdentifiers.Select(FI => FI.Standard).Distinct()));
            s.Map("GET", "api/facade/user/Type/GetTypes", r => Reply.Ok(db.FacadeIdentifiers.Select(FI => FI.FacadeSheetType.ToString()).Distinct()));
            s.Map("POST", "api/facade/user/import/ReadFacadesFromDirectory/{}", r => ImportFolder<FacadeElement>(r, FE => db.AddFacade(FE)));
        }

        private static void RegisterEdgeSheets(Server s, Store db)
        {
            const string E = "api/edgesheet/EdgeSheetElements/", I = "api/edgesheet/EdgeSheetIdentifiers/";
            bool favorite(EdgeSheetIdentifier EI) => db.EdgeSheetElements.Any(ES => ES.IdentifierID == EI.ID && ES.IsFavorite);
            bool byName(EdgeSheetElement ES, string name) => (ES.EdgeSheetIdentifier.Series + " " + ES.Size).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0;

            s.Map("GET", E + "GetAllEdgeSheetElements", r => Reply.Ok(db.EdgeSheetElements));
            s.Map("GET", E + "GetAllFavoriteEdgeSheetElements", r => Reply.Ok(db.EdgeSheetElements.Where(ES => ES.IsFavorite)));
            s.Map("GET", E + "GetEdgeSheetElementsByIdentifierID/{}", r => Reply.Ok(db.EdgeSheetElements.Where(ES => ES.IdentifierID == r.Int(0))));
            s.Map("GET", E + "GetFavoriteEdgeSheetElementsByIdentifierID/{}", r => Reply.Ok(db.EdgeSheetElements.Where(ES => ES.IsFavorite && ES.IdentifierID == r.Int(0))));
            s.Map("GET", E + "SearchEdgeSheetByName/{}", r => Reply.Ok(db.EdgeSheetElements.Where(ES => byName(ES, r[0]))));
            s.Map("GET", E + "SearchFavoriteEdgeSheetByName/{}", r => Reply.Ok(db.EdgeSheetElements.Where(ES => ES.IsFavorite && byName(ES, r[0]))));
            s.Map("GET", E + "GetEdgeSheetElementById/{}", r => Reply.OkOrNotFound(db.EdgeSheetElements.FirstOrDefault(ES => ES.ID == r.Int(0))));
            s.Map("POST", E + "AddEdgeSheetElement", r => Reply.Ok(db.AddEdgeSheet(r.Json<EdgeSheetElement>())));
            s.Map("PUT", E + "UpdateEdgeSheetElement/{}", r =>
            {
                var stored = db.EdgeSheetElements.FirstOrDefault(ES => ES.ID == r.Int(0));
                if (stored == null)
                    return new Reply(404);
                var element = r.Json<EdgeSheetElement>();
                stored.Size = element.Size;
                stored.IsFavorite = element.IsFavorite;
                stored.EdgeSheetDimensions = element.EdgeSheetDimensions;
                return Reply.NoContent;
            });
            s.Map("PUT", E + "UpdateEdgeSheetIdentifier/{}", r =>
            {
                var stored = db.EdgeSheetIdentifiers.FirstOrDefault(EI => EI.ID == r.Int(0));
                if (stored == null)
                    return new Reply(404);
                var identifier = r.Json<EdgeSheetIdentifier>();
                stored.Series = identifier.Series;
                stored.ImagePath = identifier.ImagePath;
                stored.PartPath = identifier.PartPath;
                stored.EdgeSheetType = identifier.EdgeSheetType;
                return Reply.NoContent;
            });
            s.Map("DELETE", E + "DeleteEdgeSheetElement/{}", r => db.EdgeSheetElements.RemoveAll(ES => ES.ID == r.Int(0)) > 0 ? Reply.NoContent : new Reply(404));

            s.Map("GET", I + "GetEdgeSheetIdentifiers", r => Reply.Ok(db.EdgeSheetIdentifiers));
            s.Map("GET", I + "GetFavoriteEdgeSheetIdentifier", r => Reply.Ok(db.EdgeSheetIdentifiers.Where(favorite)));
            s.Map("GET", I + "GetEdgeSheetIdentifierById/{}", r => Reply.Ok(db.EdgeSheetIdentifiers.Where(EI => EI.ID == r.Int(0))));
            s.Map("GET", I + "GetEdgeSheetIdentifierByType/{}", r => Reply.Ok(db.EdgeSheetIdentifiers.Where(EI => EI.EdgeSheetType.ToString() == r[0])));
            s.Map("GET", I + "GetFavoriteEdgeSheetIdentifierByType/{}", r => Reply.Ok(db.EdgeSheetIdentifiers.Where(EI => favorite(EI) && EI.EdgeSheetType.ToString() == r[0])));
            s.Map("GET", I + "GetEdgeSheetIdentifierBySeries/{}", r => Reply.Ok(db.EdgeSheetIdentifiers.Where(EI => EI.Series == r[0])));
            s.Map("DELETE", I + "{}", r =>
            {
                db.EdgeSheetElements.RemoveAll(ES => ES.IdentifierID == r.Int(0));
                return db.EdgeSheetIdentifiers.RemoveAll(EI => EI.ID == r.Int(0)) > 0 ? Reply.NoContent : new Reply(404);
            });
            s.Map("POST", "api/edgesheet/import/ReadEdgesheetsFromDirectory/{}", r => ImportFolder<EdgeSheetElement>(r, ES => db.AddEdgeSheet(ES)));
        }

        private static void RegisterBracings(Server s, Store db)
        {
            const string B = "api/Bracing/Bracing/";
            // Bracings are written as XML by the model's own serialisation helper: all of them to
            // <folder>/Bracings.xml, a single one to <folder>/<Name>.xml; an import reads such a file.
            void export(IEnumerable<Bracing> bracings, string directory, string name)
            {
                Directory.CreateDirectory(directory);
                bracings.ToList().SerializeToXml().Save(Path.Combine(directory, name + ".xml"));
            }

            s.Map("GET", B + "GetBracingNames", r => Reply.Ok(db.Bracings.Select(BR => BR.Name)));
            s.Map("GET", B + "GetBracings", r => Reply.Ok(db.Bracings));
            s.Map("GET", B + "GetBracingByName/{}", r => Reply.OkOrNotFound(db.Bracings.FirstOrDefault(BR => BR.Name == r[0])));
            s.Map("POST", B, r =>
            {
                var bracing = r.Json<Bracing>();
                return db.Bracings.Any(BR => BR.Name == bracing.Name) ? new Reply(409) : Reply.Ok(db.AddBracing(bracing));
            });
            s.Map("DELETE", B + "DeleteBracing/{}", r => db.Bracings.RemoveAll(BR => BR.ID == r.Int(0)) > 0 ? Reply.NoContent : new Reply(404));
            s.Map("GET", B + "ExportBracings/{}", r => { export(db.Bracings, r.Path(0), "Bracings"); return Reply.NoContent; });
            s.Map("GET", B + "ExportSingleBracings/{}/{}", r =>
            {
                var bracing = db.Bracings.FirstOrDefault(BR => BR.ID == r.Int(1));
                if (bracing == null)
                    return new Reply(404);
                export(new[] { bracing }, r.Path(0), bracing.Name);
                return Reply.NoContent;
            });
            s.Map("GET", B + "ImportBracings/{}", r =>
            {
                foreach (var bracing in XElement.Load(r.Path(0)).FromXml<List<Bracing>>())
                {
                    if (!db.Bracings.Any(BR => BR.Name == bracing.Name))
                        db.AddBracing(bracing);
                }
                return Reply.NoContent;
            });
        }

        private static void RegisterCustomJoints(Server s, Store db)
        {
            const string C = "api/CustomJoints/CustomJoint/";
            s.Map("POST", C, r =>
            {
                var joint = r.Json<CustomConnectionData>();
                if (db.CustomConnections.Any(CC => CC.Uid == joint.Uid))
                    return new Reply(409);
                db.CustomConnections.Add(joint);
                return Reply.Ok(joint);
            });
            s.Map("DELETE", C + "DeleteCustomConnection/{}", r => db.CustomConnections.RemoveAll(CC => CC.Uid == Guid.Parse(r[0])) > 0 ? Reply.NoContent : new Reply(404));
            s.Map("GET", C + "GetCustomConnectionByName/{}", r => Reply.OkOrNotFound(db.CustomConnections.FirstOrDefault(CC => CC.Name == r[0])));
            s.Map("GET", C + "GetCustomConnectionByGuid/{}", r => Reply.OkOrNotFound(db.CustomConnections.FirstOrDefault(CC => CC.Uid == Guid.Parse(r[0]))));
            IEnumerable<CustomConnectionPartFileData> files() => db.CustomConnections.SelectMany(CC => CC.Parts ?? new List<CustomConnectionPartData>())
                .Select(P => P.CustomConnectionPartFileData).Where(F => F != null);
            s.Map("GET", C + "GetCustomFileData", r => Reply.Ok(files().GroupBy(F => F.Uid).Select(G => G.First())));
            s.Map("GET", C + "GetPartByGuid/{}", r => Reply.OkOrNotFound(files().FirstOrDefault(F => F.Uid == Guid.Parse(r[0]))));
            s.Map("POST", C + "GetCustomConnectionNames", r =>
            {
                var filter = r.Json<CustomConnectionFilter>();
                return Reply.Ok(db.CustomConnections.Where(CC => CC.CustomConnectionFilter != null && CC.CustomConnectionFilter.Equals(filter)).Select(CC => CC.Name));
            });
        }
    }
}
