/*
 * Stores the definition of a T-connection joint behind IJointData: its id, name, parts and blind
 * cuts. The constructor sorts the blind cuts into an end-beam set and a cross-beam set by the
 * prefix of each key. It rejects null values and keys not of the form EndBeam-x or CrossBeam-x.
 * BlindCuts merges the two sets back into one new dictionary, and Type always reports TConnection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Alu
{
    public class TJointData : IJointData
    {
        private readonly string name;
        private readonly Dictionary<string, JointPartData> parts;
        private readonly Guid uid;

        public Dictionary<string, BlindCutData> EndBeamBlindCuts { get; }

        public Dictionary<string, BlindCutData> CrossBeamBlindCuts { get; }

        public TJointData(Guid uid, string name, Dictionary<string, BlindCutData> blindCuts,
            Dictionary<string, JointPartData> parts)
        {
            this.name = name ?? throw new ArgumentNullException(nameof(name));
            this.uid = uid;

            // The name is checked before the blind cuts, and the blind cuts before the parts, so
            // with several bad arguments the first failing check decides the exception.
            if (blindCuts == null) throw new ArgumentNullException(nameof(blindCuts));

            EndBeamBlindCuts = new Dictionary<string, BlindCutData>();
            CrossBeamBlindCuts = new Dictionary<string, BlindCutData>();

            foreach (KeyValuePair<string, BlindCutData> kv in blindCuts)
            {
                if (kv.Value == null)
                {
                    throw new ArgumentException("The dictionary contains NULL values.", nameof(blindCuts));
                }

                // A key must split on '-' into exactly two pieces. "EndBeam-1" goes to the
                // end-beam set and "CrossBeam-Top" to the cross-beam set, while "EndBeam" or
                // "EndBeam-1-a" throws. Prefixes are compared case-sensitively, so "endbeam-1"
                // also throws.
                string[] keyParts = kv.Key.Split('-');

                if (keyParts.Length != 2)
                {
                    throw new ArgumentException("The dictionary contains invalid keys.", nameof(blindCuts));
                }

                if (keyParts[0].Equals("EndBeam", StringComparison.Ordinal))
                {
                    // Keys are stored whole, prefix included. Because the two sets have different
                    // prefixes they can never share a key, and merging them in BlindCuts loses no
                    // entry.
                    EndBeamBlindCuts[kv.Key] = kv.Value;
                }
                else if (keyParts[0].Equals("CrossBeam", StringComparison.Ordinal))
                {
                    CrossBeamBlindCuts[kv.Key] = kv.Value;
                }
                else
                {
                    throw new ArgumentException("The dictionary contains invalid keys.", nameof(blindCuts));
                }
            }

            this.parts = parts ?? throw new ArgumentNullException(nameof(parts));
            if (parts.Values.Any(p => p == null))
            {
                throw new ArgumentException("The dictionary contains NULL values.", nameof(parts));
            }
        }

        /// <summary>
        /// Builds a new dictionary on every call, so adding or removing keys does not affect this
        /// object; the BlindCutData values themselves are shared. Parts, by contrast, returns the
        /// stored dictionary.
        /// </summary>
        public Dictionary<string, BlindCutData> BlindCuts()
        {
            Dictionary<string, BlindCutData> result = new Dictionary<string, BlindCutData>();

            foreach (KeyValuePair<string, BlindCutData> pair in EndBeamBlindCuts)
            {
                result[pair.Key] = pair.Value;
            }

            foreach (KeyValuePair<string, BlindCutData> pair in CrossBeamBlindCuts)
            {
                result[pair.Key] = pair.Value;
            }

            return result;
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
            return JointType.TConnection;
        }

        public Guid Uid()
        {
            return uid;
        }
    }
}
