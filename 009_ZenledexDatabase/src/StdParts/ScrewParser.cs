/*
 * Rebuilds the screw domain of the standard-part store from spreadsheets, in the same way as the
 * nut parser: clear the domain, read every visible .xlsx under the root, turn each data row after
 * the header into a StdPartData, and insert all rows at once. It differs in its seven-key id,
 * which adds length and tip. It also normalizes the length text, so floating-point noise in a
 * length cell does not create a separate id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using Zenledex.Database.Excel;

namespace Zenledex.Database.StdParts {
  public class ScrewParser {
    private readonly StdPartDb database;
    private readonly string rootPath;

    public ScrewParser(StdPartDb database, string rootPath) {
      this.database = database ?? throw new ArgumentNullException(nameof(database));

      if (rootPath == null) {
        throw new ArgumentNullException(nameof(rootPath));
      }
      if (!Directory.Exists(rootPath)) {
        throw new ArgumentException("The path does not exist.");
      }
      this.rootPath = rootPath;
    }

    public void UpdateDatabase() {
      database.ClearDatabase(StdPartDomain.Screws);

      // Runs across all files, giving each part a distinct position in parse order.
      var insertIndex = 0;
      var files = Directory.EnumerateFiles(rootPath, "*.xlsx", SearchOption.AllDirectories);

      var styles = NumberStyles.Float;
      var culture = CultureInfo.InvariantCulture;

      var parts = new List<(StdPartData, int insertIndex)>();
      foreach (var path in files) {
        var attributes = File.GetAttributes(path);
        if (attributes.HasFlag(FileAttributes.Hidden)) {
          continue;
        }
        if (attributes.HasFlag(FileAttributes.System)) {
          continue;
        }
        var folderPath = Path.GetDirectoryName(path);
        var data = XlHandling.ParseXlFile(path, out _, out _);
        // Maps header text to column key; the header row is then removed and the remaining rows
        // are sorted by key.
        var keyMap = data[0].ToDictionary(e => e.Value, e => e.Key);
        data.Remove(0);
        var keys = data.Keys.ToList();
        keys.Sort();
        foreach (var key in keys) {
          var values = data[key];
          // The length stays text because it is part of the id, and ScrewSource passes lengths
          // back to the store as strings.
          var length = values[keyMap["length"]];
          if (length.IndexOf(',') == -1 && // partly localized separator => keep for now since there might be a difference of zero inside comma i.e. 10,0 vs 10
              double.TryParse(length, styles, culture, out var lengthDouble)) {
            // For example, "0.06999999999999999" becomes "0.07", while "12" round-trips as "12"
            // because the invariant ToString drops trailing zeros.
            length = Math.Round(lengthDouble, 6, MidpointRounding.AwayFromZero).ToString(culture); // double imprecision fix (0.009999999999999788, 0.06999999999999999)
          }
          var id = new Dictionary<string, string> {
            { "region", values[keyMap["region"]] },
            { "standard", values[keyMap["standard"]] },
            { "thread", values[keyMap["thread"]] },
            { "length", length },
            { "surface", values[keyMap["surface"]] },
            { "material", values[keyMap["material"]] },
            { "tip", values[keyMap["tip"]] }
          };
          var realDims = new Dictionary<string, double> {
            { "originx", double.Parse(values[keyMap["originx"]], styles, culture) },
            { "originy", double.Parse(values[keyMap["originy"]], styles, culture) },
            { "originz", double.Parse(values[keyMap["originz"]], styles, culture) },
            { "directionx", double.Parse(values[keyMap["directionx"]], styles, culture) },
            { "directiony", double.Parse(values[keyMap["directiony"]], styles, culture) },
            { "directionz", double.Parse(values[keyMap["directionz"]], styles, culture) }
          };
          // altstandard must be a header column, while an empty cell in a row gives an empty
          // string.
          var textDims = new Dictionary<string, string> {
            { "altstandard", values.TryGetValue(keyMap["altstandard"], out var altStandard)? altStandard : string.Empty }
          };
          var modelPath = values[keyMap["file"]];
          // Relative model paths are resolved against the folder that holds the spreadsheet.
          if (!Path.IsPathRooted(modelPath)) {
            modelPath = Path.Combine(folderPath, modelPath);
          }
          // StdPartData throws unless the sanitized id has exactly as many keys as the screw
          // domain defines.
          var partData = new StdPartData(StdPartDomain.Screws, id, modelPath, textDims, realDims);
          parts.Add((partData, insertIndex));
          insertIndex++;
        }
      }
      database.InsertParts(parts);
    }
  }
}
