/*
 * Rebuilds the nut domain of the standard-part store from spreadsheets. The domain is cleared,
 * every visible .xlsx file under the root folder is read, and each data row becomes a StdPartData.
 * All rows are inserted in one InsertParts call at the end. The first row of each sheet is a
 * header that names the columns, and the constructor's folder check runs before UpdateDatabase can
 * be called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using Zenledex.Database.Excel;

namespace Zenledex.Database.StdParts {
  public class NutParser {
    private readonly StdPartDb database;
    private readonly string rootPath;

    public NutParser(StdPartDb database, string rootPath) {
      this.database = database ?? throw new ArgumentNullException(nameof(database));

      if (rootPath == null) {
        throw new ArgumentNullException(nameof(rootPath));
      }
      if (!Directory.Exists(rootPath)) {
        throw new ArgumentException("The path does not exist.");
      }
      this.rootPath = rootPath;
    }

    /// <summary>
    /// Parsing throws on a missing column or an unparsable number before InsertParts is reached, so
    /// a failing row means no part from this run is inserted, even though the clear has already
    /// happened.
    /// </summary>
    public void UpdateDatabase() {
      database.ClearDatabase(StdPartDomain.Nuts);

      // Counts across all files and is never reset per file, so every part gets a distinct index
      // in parse order.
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
        // Inverts the header row into a map from column name to column key; duplicate header names
        // make ToDictionary throw.
        var keyMap = data[0].ToDictionary(e => e.Value, e => e.Key);
        // Removing the header row keeps it from being read as a part; the remaining keys are then
        // sorted so rows are added in ascending key order.
        data.Remove(0);
        var keys = data.Keys.ToList();
        keys.Sort();
        foreach (var key in keys) {
          var values = data[key];
          var id = new Dictionary<string, string> {
            { "region", values[keyMap["region"]] },
            { "standard", values[keyMap["standard"]] },
            { "thread", values[keyMap["thread"]] },
            { "surface", values[keyMap["surface"]] },
            { "material", values[keyMap["material"]] }
          };
          var realDims = new Dictionary<string, double> {
            { "originx", double.Parse(values[keyMap["originx"]], styles, culture) },
            { "originy", double.Parse(values[keyMap["originy"]], styles, culture) },
            { "originz", double.Parse(values[keyMap["originz"]], styles, culture) },
            { "directionx", double.Parse(values[keyMap["directionx"]], styles, culture) },
            { "directiony", double.Parse(values[keyMap["directiony"]], styles, culture) },
            { "directionz", double.Parse(values[keyMap["directionz"]], styles, culture) }
          };
          // The altstandard column must exist in the header, but an empty cell in a row yields an
          // empty string instead of an error.
          var textDims = new Dictionary<string, string> {
            { "altstandard", values.TryGetValue(keyMap["altstandard"], out var altStandard)? altStandard : string.Empty }
          };
          var modelPath = values[keyMap["file"]];
          // A relative model path is resolved against the spreadsheet's own folder, so "n.step" in
          // a sheet under folder X becomes Path.Combine(X, "n.step").
          if (!Path.IsPathRooted(modelPath)) {
            modelPath = Path.Combine(folderPath, modelPath);
          }
          var partData = new StdPartData(StdPartDomain.Nuts, id, modelPath, textDims, realDims);
          parts.Add((partData, insertIndex));
          insertIndex++;
        }
      }
      database.InsertParts(parts);
    }
  }
}
