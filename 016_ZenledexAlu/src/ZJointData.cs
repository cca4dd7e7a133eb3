/*
 * Plain joint records. ZJointBaseData carries the Guid, name and type, and ZJointData adds parts
 * and blind cuts keyed by string.
 */
using System;
using System.Collections.Generic;
using Section = Zenledex.Sections.Section;

namespace Zenledex.Alu
{
    public class ZJointBaseData
    {
        public Guid Uid;
        public String Name;
        public JointType Type;
    }

    public class ZJointData : ZJointBaseData
    {
        public Dictionary<string, ZJointPartData> Parts;
        public Dictionary<string, ZBlindCutData> BlindCuts;
    }
}
