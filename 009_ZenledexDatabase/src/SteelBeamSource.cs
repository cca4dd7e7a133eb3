/*
 * Reads steel beam profile data from a NewConnection store, where beams live in the "profiles"
 * domain and are addressed by region, type and series, with size selecting one entry. Each
 * BeamType overload rejects undefined enum values and forwards the type's name to a string
 * overload, which null-checks the arguments and builds the key filter. GetDimensions rescales the
 * raw numbers, while GetUserProperties returns raw stored values as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Common.Steel;

namespace Zenledex.Database {
  public class SteelBeamSource : IBeamSource {
    /// <summary>
    /// These values serve both as filter keys and as entry keys matched in GetDimensions' switch.
    /// The switch compares strings case-sensitively, which is why the slope key appears in two
    /// casings.
    /// </summary>
    public const string RegionKey = "region";
    public const string TypeKey = "type";
    public const string SeriesKey = "series";
    public const string BeamsDomain = "profiles";
    public const string SurfaceKey = "U";
    public const string MassKey = "Masse";
    public const string SlopeKey1 = "Neigung";
    public const string SlopeKey2 = "neigung";
    public const string InnerSlopeKey = "Innenneigung";

    private readonly NewConnection database;

    public SteelBeamSource(NewConnection database) {
      this.database = database ?? throw new ArgumentNullException(nameof(database));
    }

    /// <summary>
    /// Forwards the enum member's name, so the stored type text must equal BeamType's member names.
    /// </summary>
    public Dictionary<string, double> GetDimensions(BeamId id) {
      if (id == null) {
        throw new ArgumentNullException(nameof(id));
      }
      return GetDimensions(id.Region, id.Type.ToString(), id.Series, id.Size);
    }

    public Dictionary<string, double> GetDimensions(string region, string type, string series, string size) {
      if (region == null) {
        throw new ArgumentNullException(RegionKey);
      }
      if (type == null) {
        throw new ArgumentNullException(TypeKey);
      }
      if (series == null) {
        throw new ArgumentNullException(SeriesKey);
      }
      if (series == null) {
        throw new ArgumentNullException(nameof(size));
      }
      // Size is not a filter key; it selects one entry inside the tables matched by region, type
      // and series.
      var filter = new Dictionary<string, string> { { RegionKey, region }, { TypeKey, type }, { SeriesKey, series } };
      var real = database.GetRealEntry(BeamsDomain, filter, size);
      var slopedDimensions = new Dictionary<string, double>();
      foreach (var entry in real) {
        switch (entry.Key) {
          // Surface and mass values are copied unscaled.
          case SurfaceKey:
          case MassKey:
            slopedDimensions[entry.Key] = entry.Value;
            break;
          // Both casings land under "Neigung" as the angle Atan(value/100) in radians, so 14 gives
          // about 0.139; if both appear, the one enumerated last wins.
          case SlopeKey1:
          case SlopeKey2:
            slopedDimensions[SlopeKey1] = Math.Atan(entry.Value / 100);
            break;
          case InnerSlopeKey:
            slopedDimensions[InnerSlopeKey] = Math.Atan(entry.Value / 100);
            break;
          // Every other value is divided by 1000, so 200 becomes 0.2.
          default:
            slopedDimensions[entry.Key] = entry.Value / 1000;
            break;
        }
      }
      return slopedDimensions;
    }

    public List<string> GetRegions() {
      // An empty filter lists regions across all profile tables.
      return database.QueryTables(BeamsDomain, new Dictionary<string, string>(), RegionKey);
    }

    public List<string> GetSeries(string region, BeamType type) {
      // IsDefined rejects integers cast to BeamType that name no member, before the name is
      // forwarded.
      if (!Enum.IsDefined(typeof(BeamType), type)) {
        throw new ArgumentOutOfRangeException(TypeKey);
      }
      return GetSeries(region, type.ToString());
    }

    public List<string> GetSeries(string region, string type) {
      if (region == null) {
        throw new ArgumentNullException(RegionKey);
      }
      if (type == null) {
        throw new ArgumentNullException(TypeKey);
      }
      var filter = new Dictionary<string, string> { { RegionKey, region }, { TypeKey, type } };
      return database.QueryTables(BeamsDomain, filter, SeriesKey);
    }

    public List<string> GetSizes(string region, BeamType type, string series) {
      if (!Enum.IsDefined(typeof(BeamType), type)) {
        throw new ArgumentOutOfRangeException(TypeKey);
      }
      return GetSizes(region, type.ToString(), series);
    }

    public List<string> GetSizes(string region, string type, string series) {
      if (region == null) {
        throw new ArgumentNullException(RegionKey);
      }
      if (type == null) {
        throw new ArgumentNullException(TypeKey);
      }
      if (series == null) {
        throw new ArgumentNullException(SeriesKey);
      }
      var filter = new Dictionary<string, string> { { RegionKey, region }, { TypeKey, type }, { SeriesKey, series } };
      // Returns entry names rather than a key's values, so the sizes are the entries of the tables
      // that match all three filters.
      return database.QueryEntries(BeamsDomain, filter);
    }

    public List<string> GetTypeStrings(string region) {
      // Null checking happens in GetTypes, and only types that parse into BeamType appear here.
      return GetTypes(region).Select(t => t.ToString()).ToList();
    }

    public List<BeamType> GetTypes(string region) {
      if (region == null) {
        throw new ArgumentNullException(RegionKey);
      }
      var filter = new Dictionary<string, string> { { RegionKey, region } };
      var types = database.QueryTables(BeamsDomain, filter, TypeKey);
      var beamTypes = new List<BeamType>();
      // Stored type strings that do not parse as a BeamType are skipped rather than reported.
      foreach (var type in types) {
        if (Enum.TryParse(type, out BeamType beamType)) {
          beamTypes.Add(beamType);
        }
      }
      return beamTypes;
    }

    public string GetTemplatePath(string region, BeamType type, string series) {
      if (!Enum.IsDefined(typeof(BeamType), type)) {
        throw new ArgumentOutOfRangeException(TypeKey);
      }
      return GetTemplatePath(region, type.ToString(), series);
    }

    public string GetTemplatePath(string region, string type, string series) {
      if (region == null) {
        throw new ArgumentNullException(RegionKey);
      }
      if (type == null) {
        throw new ArgumentNullException(TypeKey);
      }
      if (series == null) {
        throw new ArgumentNullException(SeriesKey);
      }
      var filter = new Dictionary<string, string> { { RegionKey, region }, { TypeKey, type }, { SeriesKey, series } };
      // The template path depends on region, type and series only, not on size.
      return database.GetTemplatePath(BeamsDomain, filter);
    }

    public Dictionary<string, string> GetUserProperties(BeamId id) {
      if (id == null) {
        throw new ArgumentNullException(nameof(id));
      }
      return GetUserProperties(id.Region, id.Type.ToString(), id.Series, id.Size);
    }

    public Dictionary<string, string> GetUserProperties(string region, string type, string series, string size) {
      if (region == null) {
        throw new ArgumentNullException(RegionKey);
      }
      if (type == null) {
        throw new ArgumentNullException(TypeKey);
      }
      if (series == null) {
        throw new ArgumentNullException(SeriesKey);
      }
      if (size == null) {
        throw new ArgumentNullException(nameof(size));
      }
      var filter = new Dictionary<string, string> { { RegionKey, region }, { TypeKey, type }, { SeriesKey, series } };
      var realData = database.GetRealEntry(BeamsDomain, filter, size);
      var stringData = database.GetTextEntry(BeamsDomain, filter, size);
      var userProperties = new Dictionary<string, string>();
      // Without a "properties" text entry the result is empty. Its value is a comma-separated key
      // list, and the HashSet drops repeats, so "a,b,a" yields a and b. No trimming is done, so
      // "a, b" gives the key " b".
      if (stringData.TryGetValue("properties", out var keys)) {
        var hashset = new HashSet<string>(keys.Split(','));
        foreach (var key in hashset) {
          // Text entries win over numbers. Numbers are formatted with the invariant culture and
          // without the 1000 or slope conversions that GetDimensions applies, and a key found in
          // neither gets an empty string.
          if (stringData.TryGetValue(key, out var value)) {
            userProperties[key] = value;
          } else if (realData.TryGetValue(key, out var number)) {
            userProperties[key] = number.ToString(System.Globalization.CultureInfo.InvariantCulture);
          } else {
            userProperties[key] = "";
          }
        }
      }
      return userProperties;
    }

    public List<BeamId> FindDstvMatches(string dstvType, double width, double height,
      double flangeThickness, double webThickness, double radius) {
      // Matching is done entirely by the connection.
      return database.FindDstvMatches(dstvType, width, height, flangeThickness, webThickness, radius);
    }
  }
}
