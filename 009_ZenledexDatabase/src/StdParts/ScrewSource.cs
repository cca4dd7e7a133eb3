/*
 * Answers screw lookups against the standard-part store by building key-to-value filters on the
 * screw domain. The list queries narrow one id key at a time in the order region, standard,
 * thread, length, material, surface and tip. Each passes every earlier choice and asks for the
 * next key's values. GetDimensions and GetTemplatePath need the full seven-key id from BuildId.
 * Lengths are stored as the text ScrewParser produced, so a length taken from GetLengths can be
 * passed straight into the later queries.
 */
using System;
using System.Collections.Generic;

using Zenledex.Core.Numerics;
using Zenledex.Types.BoltedJoints;

namespace Zenledex.Database.StdParts {
  public class ScrewSource : IScrewSource {
    private readonly StdPartDb database;

    public ScrewSource(StdPartDb database) {
      this.database = database ?? throw new ArgumentNullException(nameof(database));
    }

    /// <summary>
    /// Uses the same seven keys ScrewParser writes; Length is used as given, with none of the
    /// parser's rounding, so its text is exactly what reaches the store.
    /// </summary>
    private static Dictionary<string, string> BuildId(ScrewId screwId) {
      var id = new Dictionary<string, string> {
        { "region", screwId.Region },
        { "standard", screwId.Standard },
        { "thread", screwId.Thread },
        { "length", screwId.Length },
        { "surface", screwId.Surface },
        { "material", screwId.Material },
        { "tip", screwId.Tip }
      };
      return id;
    }

    public string FindStandardByAlternative(string altStandard) {
      if(altStandard == null) {
        throw new ArgumentNullException(nameof(altStandard));
      }
      // Filters on the altstandard text column, which the parser fills with an empty string when
      // the sheet cell was blank.
      var candidateParts = database.GetFilteredParts(StdPartDomain.Screws, "altstandard", altStandard);
      // Null is returned when no row carries this alternative standard; the loop reads only the
      // first row.
      string standard = null;
      foreach (var id in candidateParts) {
        // The query already matched the alternative standard; the row's standard is the answer.
        standard = id["standard"];
        break;
      }
      return standard;
    }

    public ScrewDimensions GetDimensions(ScrewId screwId) {
      if (screwId == null) {
        throw new ArgumentNullException(nameof(screwId));
      }
      var id = BuildId(screwId);
      var realDims = database.GetRealDims(StdPartDomain.Screws, id);
      var textDims = database.GetTextDims(StdPartDomain.Screws, id);
      // A null from either lookup becomes a null result; otherwise the six real keys and
      // altstandard written by the parser are read into the dimensions.
      if (realDims == null || textDims == null) {
        return null;
      }
      return new ScrewDimensions(new Point(realDims["originx"], realDims["originy"], realDims["originz"]),
                                 new Vector(realDims["directionx"], realDims["directiony"], realDims["directionz"]),
                                 textDims["altstandard"]);
    }

    public List<string> GetLengths(string region, string standard, string thread) {
      if (region == null) {
        throw new ArgumentNullException(nameof(region));
      }
      if (standard == null) {
        throw new ArgumentNullException(nameof(standard));
      }
      if (thread == null) {
        throw new ArgumentNullException(nameof(thread));
      }
      // Lengths follow thread in the cascade, so only region, standard and thread filter them.
      var filter = new Dictionary<string, string> {
        { "region", region },
        { "standard", standard },
        { "thread", thread }
      };
      return database.QueryDomain(StdPartDomain.Screws, filter, "length");
    }

    public List<string> GetMaterials(string region, string standard, string thread, string length) {
      if (region == null) {
        throw new ArgumentNullException(nameof(region));
      }
      if (standard == null) {
        throw new ArgumentNullException(nameof(standard));
      }
      if (thread == null) {
        throw new ArgumentNullException(nameof(thread));
      }
      if (length == null) {
        throw new ArgumentNullException(nameof(length));
      }
      // Each step repeats all earlier choices; dropping length here would return the materials of
      // every length.
      var filter = new Dictionary<string, string> {
        { "region", region },
        { "standard", standard },
        { "thread", thread},
        { "length", length }
      };
      return database.QueryDomain(StdPartDomain.Screws, filter, "material");
    }

    public List<string> GetRegions() {
      // An empty filter spans the whole screw domain, so every stored region is returned.
      var filter = new Dictionary<string, string>();
      return database.QueryDomain(StdPartDomain.Screws, filter, "region");
    }

    public List<string> GetStandards(string region) {
      if (region == null) {
        throw new ArgumentNullException(nameof(region));
      }
      // Standards are narrowed by region only.
      var filter = new Dictionary<string, string> { { "region", region } };
      return database.QueryDomain(StdPartDomain.Screws, filter, "standard");
    }

    public List<string> GetSurfaces(string region, string standard, string thread, string length, string material) {
      if (region == null) {
        throw new ArgumentNullException(nameof(region));
      }
      if (standard == null) {
        throw new ArgumentNullException(nameof(standard));
      }
      if (thread == null) {
        throw new ArgumentNullException(nameof(thread));
      }
      if (length == null) {
        throw new ArgumentNullException(nameof(length));
      }
      if (material == null) {
        throw new ArgumentNullException(nameof(material));
      }
      var filter = new Dictionary<string, string> {
        { "region", region },
        { "standard", standard },
        { "thread", thread},
        { "length", length },
        { "material", material }
      };
      return database.QueryDomain(StdPartDomain.Screws, filter, "surface");
    }

    public string GetTemplatePath(ScrewId screwId) {
      if (screwId == null) {
        throw new ArgumentNullException(nameof(screwId));
      }
      // All seven fields are needed to address one part's model path.
      var id = BuildId(screwId);
      return database.GetTemplatePath(StdPartDomain.Screws, id);
    }

    public List<string> GetThreads(string region, string standard) {
      if (region == null) {
        throw new ArgumentNullException(nameof(region));
      }
      if (standard == null) {
        throw new ArgumentNullException(nameof(standard));
      }
      // Threads depend only on region and standard.
      var filter = new Dictionary<string, string> {
        { "region", region },
        { "standard", standard }
      };
      return database.QueryDomain(StdPartDomain.Screws, filter, "thread");
    }

    public List<string> GetTips(string region, string standard, string thread, string length, string material, string surface) {
      if (region == null) {
        throw new ArgumentNullException(nameof(region));
      }
      if (standard == null) {
        throw new ArgumentNullException(nameof(standard));
      }
      if (thread == null) {
        throw new ArgumentNullException(nameof(thread));
      }
      if (length == null) {
        throw new ArgumentNullException(nameof(length));
      }
      if (material == null) {
        throw new ArgumentNullException(nameof(material));
      }
      if (surface == null) {
        throw new ArgumentNullException(nameof(surface));
      }
      // Tip is the last id key, so this filter holds the other six keys and leaves only tip open.
      var filter = new Dictionary<string, string> {
        { "region", region },
        { "standard", standard },
        { "thread", thread},
        { "length", length },
        { "material", material },
        { "surface", surface }
      };
      return database.QueryDomain(StdPartDomain.Screws, filter, "tip");
    }
  }
}
