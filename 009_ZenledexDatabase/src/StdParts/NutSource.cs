/*
 * Answers nut lookups against the standard-part store by turning arguments into key-to-value
 * filters on the nut domain. The list queries form a cascade that narrows one id key at a time:
 * region, then standard, thread, material and surface. Each returns the values of the next key
 * among the matching rows. GetDimensions and GetTemplatePath then use the full five-key id built
 * by BuildId, whose keys match the column names NutParser writes.
 */
using System;
using System.Collections.Generic;

using Zenledex.Core.Numerics;
using Zenledex.Types.BoltedJoints;

namespace Zenledex.Database.StdParts {
  public class NutSource : INutSource {
    private readonly StdPartDb database;

    public NutSource(StdPartDb database) {
      this.database = database ?? throw new ArgumentNullException(nameof(database));
    }

    /// <summary>
    /// Maps a NutId onto the same five id keys the parser stores, so lookups address rows by the
    /// keys NutParser wrote.
    /// </summary>
    private static Dictionary<string, string> BuildId(NutId nutId) {
      var id = new Dictionary<string, string> {
        { "region", nutId.Region },
        { "standard", nutId.Standard },
        { "thread", nutId.Thread },
        { "material", nutId.Material },
        { "surface", nutId.Surface }
      };
      return id;
    }

    public string FindStandardByAlternative(string altStandard) {
      if (altStandard == null) {
        throw new ArgumentNullException(nameof(altStandard));
      }
      // Filters on the altstandard text column the parser fills, which is empty when the sheet
      // cell was blank.
      var candidateParts = database.GetFilteredParts(StdPartDomain.Nuts, "altstandard", altStandard);
      // Stays null when no row carries that alternative standard; otherwise only the first row
      // returned supplies the answer.
      string standard = null;
      foreach (var id in candidateParts) {
        // The query already matched the alternative standard; the row's standard is the answer.
        standard = id["standard"];
        break;
      }
      return standard;
    }

    public NutDimensions GetDimensions(NutId nutId) {
      if (nutId == null) {
        throw new ArgumentNullException(nameof(nutId));
      }
      var id = BuildId(nutId);
      var realDims = database.GetRealDims(StdPartDomain.Nuts, id);
      var textDims = database.GetTextDims(StdPartDomain.Nuts, id);
      // A null from either query is passed on as a null result; the indexers below assume the
      // parser's six real keys and altstandard are present.
      if (realDims == null || textDims == null) {
        return null;
      }
      return new NutDimensions(new Point(realDims["originx"], realDims["originy"], realDims["originz"]),
                               new Vector(realDims["directionx"], realDims["directiony"], realDims["directionz"]),
                               textDims["altstandard"]);
    }

    public List<string> GetMaterials(string region, string standard, string thread) {
      if (region == null) {
        throw new ArgumentNullException(nameof(region));
      }
      if (standard == null) {
        throw new ArgumentNullException(nameof(standard));
      }
      if (thread == null) {
        throw new ArgumentNullException(nameof(thread));
      }
      // Omitting material and surface from the filter lets the materials of every matching part
      // for this region, standard and thread come back.
      var filter = new Dictionary<string, string> {
        { "region", region },
        { "standard", standard },
        { "thread", thread }
      };
      return database.QueryDomain(StdPartDomain.Nuts, filter, "material");
    }

    public List<string> GetRegions() {
      // An empty filter matches the whole nut domain, so every stored region is returned.
      var filter = new Dictionary<string, string>();
      return database.QueryDomain(StdPartDomain.Nuts, filter, "region");
    }

    public List<string> GetStandards(string region) {
      if (region == null) {
        throw new ArgumentNullException(nameof(region));
      }
      var filter = new Dictionary<string, string> { { "region", region } };
      return database.QueryDomain(StdPartDomain.Nuts, filter, "standard");
    }

    public List<string> GetSurfaces(string region, string standard, string thread, string material) {
      if (region == null) {
        throw new ArgumentNullException(nameof(region));
      }
      if (standard == null) {
        throw new ArgumentNullException(nameof(standard));
      }
      if (thread == null) {
        throw new ArgumentNullException(nameof(thread));
      }
      if (material == null) {
        throw new ArgumentNullException(nameof(material));
      }
      var filter = new Dictionary<string, string> {
        { "region", region },
        { "standard", standard },
        { "thread", thread },
        { "material", material }
      };
      return database.QueryDomain(StdPartDomain.Nuts, filter, "surface");
    }

    public string GetTemplatePath(NutId nutId) {
      if (nutId == null) {
        throw new ArgumentNullException(nameof(nutId));
      }
      // All five fields are needed to address one part's model path.
      var id = BuildId(nutId);
      return database.GetTemplatePath(StdPartDomain.Nuts, id);
    }

    public List<string> GetThreads(string region, string standard) {
      if (region == null) {
        throw new ArgumentNullException(nameof(region));
      }
      if (standard == null) {
        throw new ArgumentNullException(nameof(standard));
      }
      var filter = new Dictionary<string, string> {
        { "region", region },
        { "standard", standard }
      };
      return database.QueryDomain(StdPartDomain.Nuts, filter, "thread");
    }

  }
}
