using System;
using System.Collections.Generic;

namespace Zenledex.Database.StdParts {
  /// <summary>
  /// A class containing all data needed for a single std part in the database
  /// </summary>
  internal class StdPartData {
    /// <summary>
    /// Get <see cref="StdPartDomain"/>
    /// </summary>
    public StdPartDomain Domain { get; }
    /// <summary>
    /// Get the part id
    /// </summary>
    public IReadOnlyDictionary<string, string> Id { get; }
    /// <summary>
    /// Get the path to the 3D model 
    /// </summary>
    public string Path { get; }
    /// <summary>
    /// Get the text dimensions of the part (geometrical identity since there are alternative standards)
    /// </summary>
    public IReadOnlyDictionary<string, string> TextDims { get; }
    /// <summary>
    /// Get the real dimensions of the part (geometrical identity)
    /// </summary>
    public IReadOnlyDictionary<string, double> RealDims { get; }

    /// <summary>
    /// Create a new <see cref="StdPartData"/>
    /// </summary>
    /// <param name="domain">The domain of the std part</param>
    /// <param name="id">The id of the std part</param>
    /// <param name="path">The path to the 3D model</param>
    /// <param name="textDims">The text dimensions (geometrical identity since there are alternative standards)</param>
    /// <param name="realDims">The real dimensions (geometrical identity)</param>
    public StdPartData(StdPartDomain domain, Dictionary<string, string> id, string path, Dictionary<string, string> textDims, Dictionary<string, double> realDims) {
      // Undefined enum values are rejected because they would have no entry in the domain key
      // table.
      if (!Enum.IsDefined(typeof(StdPartDomain), domain)) {
        throw new ArgumentOutOfRangeException(nameof(domain));
      }
      Domain = domain;
      if (id == null) {
        throw new ArgumentNullException(nameof(id));
      }
      // After sanitizing, the id must hold exactly one value for each key of its domain; missing
      // keys throw an ArgumentException.
      Id = StdPartDb.SanitizeId(domain, id);
      if (Id.Count != StdPartDb.Domains[domain].Count) {
        throw new ArgumentException("The part id is not fully defined.");
      }
      Path = path ?? throw new ArgumentNullException(nameof(path));
      TextDims = textDims ?? throw new ArgumentNullException(nameof(textDims));
      RealDims = realDims ?? throw new ArgumentNullException(nameof(realDims));
    }
  }
}
