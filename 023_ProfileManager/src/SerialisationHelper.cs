using System.Xml.Linq;
using System.Xml.Serialization;

namespace ProfileManager
{
    /// <summary>
    /// Provides helper methods for serializing and deserializing objects.
    /// </summary>
    public static class SerialisationHelper
    {
        /// <summary>
        /// Serializes an object into its XML string representation.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="obj">The object to serialize.</param>
        /// <returns>The XML string representation of the object.</returns>
        public static string Serialize<T>(this T obj)
        {
            // Uses the runtime type of obj rather than T, so a derived instance passed as a base
            // type is written with its own members; a null obj throws here.
            using (var writer = new System.IO.StringWriter())
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(obj.GetType());
                serializer.Serialize(writer, obj);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Serializes an object into an XML element tree.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="obj">The object to serialize.</param>
        /// <returns>An XML element tree representation of the object.</returns>
        public static XElement SerializeToXml<T>(this T obj)
        {
            using (var writer = new System.IO.StringWriter())
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(obj.GetType());
                serializer.Serialize(writer, obj);
                // XmlSerializer output is produced as text first and then reparsed, so the
                // returned element is a fresh tree with no link to the serializer.
                var xml = writer.ToString();

                // Only the root element is returned; the XML declaration that the serializer
                // writes is dropped by taking Root.
                return XDocument.Parse(xml)?.Root;                
            }
        }


        /// <summary>
        /// Provides a callback interface for deserialization.
        /// </summary>
        public interface IXmlDeserializationCallback
        {
            /// <summary>
            /// Method called after deserialization is complete.
            /// </summary>
            void OnXmlDeserialization();
        }

        /// <summary>
        /// Deserializes an XML string into an object of type T.
        /// </summary>
        /// <typeparam name="T">The type of object to deserialize.</typeparam>
        /// <param name="value">The XML string to deserialize.</param>
        /// <returns>The deserialized object of type T.</returns>
        public static T FromString<T>(this string value)
        {
            using (System.IO.TextReader reader = new System.IO.StringReader(value))
            {
                // Deserializes as T itself, so the XML root must match the root name that T
                // expects, or the serializer throws.
                var toReturn = (T)new System.Xml.Serialization.XmlSerializer(typeof(T)).Deserialize(reader);
                
                // The callback runs only for objects loaded through these helpers, not for objects
                // created in code.
                if (toReturn is IXmlDeserializationCallback r)
                    r.OnXmlDeserialization();

                return toReturn;
            }
        }

        /// <summary>
        /// Deserializes an XElement into an object of type T.
        /// </summary>
        /// <typeparam name="T">The type of object to deserialize.</typeparam>
        /// <param name="value">The XElement to deserialize.</param>
        /// <returns>The deserialized object of type T.</returns>
        public static T FromXml<T>(this XElement value)
        {
            // The element is turned back into text so that the same XmlSerializer path as
            // FromString can be used; a null element throws here.
            using (System.IO.TextReader reader = new System.IO.StringReader(value.ToString()))
            {
                var toReturn = (T)new System.Xml.Serialization.XmlSerializer(typeof(T)).Deserialize(reader);

                if (toReturn is IXmlDeserializationCallback r)
                    r.OnXmlDeserialization();

                return toReturn;
            }
        }
    }
}
