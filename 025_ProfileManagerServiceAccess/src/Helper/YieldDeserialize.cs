using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO;

namespace ProfileManager.Service.Access.Helper
{
    /// <summary>
    /// This class is a helper class to stream and deserialize data
    /// </summary>
    public static class YieldDeserialize
    {
        /// <summary>
        /// Deserializes data from a stream to return an IEnumerable of a specific type. 
        /// </summary>
        public static IEnumerable<T> Deserialize<T>(this Stream stream)
        {
            // A plain serializer with default settings. Server-side JSON settings are not applied
            // here.
            var serializer = new JsonSerializer();

            // Disposing the reader also closes the response stream once enumeration ends or is
            // abandoned.
            using (var streamreacher = new StreamReader(stream))
            {
                using (var jsaonTextReader = new JsonTextReader(streamreacher))
                {
                    while (jsaonTextReader.Read())
                    {
                        // Expects a top-level JSON array. Deserialize consumes each element, so
                        // only the array brackets are skipped. Nested arrays as elements are not
                        // supported.
                        if (jsaonTextReader.TokenType != JsonToken.StartArray
                        && jsaonTextReader.TokenType != JsonToken.EndArray)
                        {
                            yield return serializer.Deserialize<T>(jsaonTextReader);
                        }
                    }
                }
            }
        }
    }
}
