/*
 * Stores the definition of a foot joint (its id, name, named parts and named blind cuts) behind
 * IJointData, and Type always reports Foot. The constructor rejects null arguments and
 * dictionaries that hold null values, so every entry can be used directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Alu
{
    public class FootData : IJointData
    {
        private readonly Guid uid;
        private readonly string name;
        private readonly Dictionary<string, JointPartData> parts;
        private readonly Dictionary<string, BlindCutData> blindCuts;

        public FootData(Guid uid, string name, Dictionary<string, JointPartData> parts, Dictionary<string, BlindCutData> blindCuts)
        {
            this.uid = uid;
            this.name = name ?? throw new ArgumentNullException(nameof(name));

            this.parts = parts ?? throw new ArgumentNullException(nameof(parts));

            if (parts.Values.Any(p => p == null))
            {
                throw new ArgumentException("The dictionary contains NULL values.", nameof(parts));
            }

            this.blindCuts = blindCuts ?? throw new ArgumentNullException(nameof(blindCuts));

            if (blindCuts.Values.Any((c) => c == null))
            {
                throw new ArgumentException("The dictionary contains NULL values.", nameof(blindCuts));
            }
        }

        /// <summary>
        /// Returns the dictionary given to the constructor, not a copy, so changes made through it
        /// alter this object. Parts behaves the same way.
        /// </summary>
        public Dictionary<string, BlindCutData> BlindCuts()
        {
            return blindCuts;
        }

        public string Name()
        {
            return name;
        }

        public Dictionary<string, JointPartData> Parts()
        {
            return parts;
        }

        public JointType Type()
        {
            return JointType.Foot;
        }

        public Guid Uid()
        {
            return uid;
        }
    }
}
