/*
 * Holds a joint's name, type, parts and blind cuts in get-only properties, storing each
 * constructor argument as passed, without copying or null checks.
 */
using System.Collections.Generic;

namespace Zenledex.Alu.Sqlite
{
    //! this type holds information for generating a joint.
    internal class ConstJointData
    {
        internal string Name { get; }
        internal JointType Type { get; }
        /// <summary>
        /// These are the caller's dictionary instances, so later changes to them by the caller show
        /// through here.
        /// </summary>
        internal Dictionary<string, JointPartData> Parts { get; }
        internal Dictionary<string, BlindCutData> BlindCuts { get; }

        internal ConstJointData(string name, JointType type, Dictionary<string, JointPartData> parts, Dictionary<string, BlindCutData> blindCuts)
        {
            Name = name;
            Type = type;
            Parts = parts;
            BlindCuts = blindCuts;
        }
    }
}
