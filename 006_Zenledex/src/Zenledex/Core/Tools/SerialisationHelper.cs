using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace Zenledex.Core.Tools
{
    /// <summary>
    /// This class contains helper functions for serialising and deserialising objects
    /// </summary>
    public static class SerialisationHelper
    {
        /// <summary>
        /// Serialises object
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="obj">Serialisable object</param>
        /// <returns>String of xml data</returns>
		[NotNull]
        public static string Serialize<T>(this T obj)
        {
            // The runtime type is used rather than T, so derived types serialise with all their
            // fields; obj must not be null.
            using (var stringwriter = new StringWriter())
            {
                // XmlSerializer is built from obj.GetType(), so a null obj throws
                // NullReferenceException here.
                var serializer = new XmlSerializer(obj.GetType());
                serializer.Serialize(stringwriter, obj);
                return stringwriter.ToString();
            }
        }

        /// <summary>
        /// Serialises object
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="obj">Serialisable object</param>
        /// <returns>Root element of the xml data</returns>
        [CanBeNull]
        public static XElement SerializeToXml<T>(this T obj)
        {
            using (var stringwriter = new StringWriter())
            {
                var serializer = new XmlSerializer(obj.GetType());
                serializer.Serialize(stringwriter, obj);
                // The serialiser output is parsed again so callers get an XElement; a document
                // without a root gives null.
                var rootNode = XDocument.Parse(stringwriter.ToString())?.Root;
                return rootNode;
            }
        }
        /// <summary>
        /// Convert string to object
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="value">Serialised string</param>
        /// <returns>Serialised object</returns>
        /// <exception cref="System.InvalidOperationException">Is thrown if value had no correct string format</exception>
        public static T FromString<T>([NotNull]this string value)
        {
            using (TextReader reader = new StringReader(value))
            {
                // The target is typeof(T), so the XML must match T's root element or Deserialize
                // throws InvalidOperationException.
                var serializer = new XmlSerializer(typeof(T));
                var result = (T) serializer.Deserialize(reader);
                var deserializationCallback = result as IXmlDeserializationCallback;
                // Runs after the whole object graph is filled in, so the type can rebuild derived
                // state from its serialised fields.
                deserializationCallback?.OnXmlDeserialization();
                return result;
            }
        }

        /// <summary>
        /// Convert Xml element to object
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="value">Serialised element</param>
        /// <returns>Serialised object</returns>
        /// <exception cref="System.InvalidOperationException">Is thrown if value had no correct string format</exception>
        public static T FromXml<T>([NotNull]this XElement value)
        {
            // The element is written back out as text and read with the same steps as FromString.
            using (TextReader reader = new StringReader(value.ToString()))
            {
                var serializer = new XmlSerializer(typeof(T));
                var result = (T)serializer.Deserialize(reader);
                var deserializationCallback = result as IXmlDeserializationCallback;
                deserializationCallback?.OnXmlDeserialization();
                return result;
            }
        }

        /// <summary>
        /// Implement this to run code after XML deserialisation; only the root object is called,
        /// not nested ones.
        /// </summary>
        public interface IXmlDeserializationCallback
        {
            void OnXmlDeserialization();
        }
    }
}
