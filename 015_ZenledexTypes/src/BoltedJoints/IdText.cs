using System;

namespace Zenledex.Types.BoltedJoints
{
    /// <summary>
    /// The text form of the bolted-joint ids: the fields in order, joined by '|'.
    /// </summary>
    internal static class IdText
    {
        private const char Separator = '|';

        public static string Join(params string[] fields) => string.Join(Separator.ToString(), fields);

        public static string[] Split(string id, int count)
        {
            if (id == null) throw new ArgumentNullException(nameof(id));
            var fields = id.Split(Separator);
            if (fields.Length != count) throw new FormatException($"'{id}' is not an id of {count} fields.");
            return fields;
        }
    }
}
