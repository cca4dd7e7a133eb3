// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): the custom properties of a stand-in document or
// configuration. It holds each property's type and value, in the order they were added.
using System.Collections.Generic;
using System.Linq;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public class CustomPropertyManagerClass : CustomPropertyManager
    {
        private readonly List<string> names = new List<string>();
        private readonly Dictionary<string, (int Type, string Value)> values = new Dictionary<string, (int, string)>();

        public dynamic Add3(string p1, int p2, string p3, int p4)
        {
            bool exists = values.ContainsKey(p1);
            if (exists && p4 == (int)swCustomPropertyAddOption_e.swCustomPropertyOnlyIfNew)
                return (int)swCustomInfoAddResult_e.swCustomInfoAddResult_FailedToAdd;
            if (exists && p4 == (int)swCustomPropertyAddOption_e.swCustomPropertyReplaceValue)
            {
                values[p1] = (values[p1].Type, p3);
                return (int)swCustomInfoAddResult_e.swCustomInfoAddResult_AddedOrChanged;
            }
            if (!exists)
                names.Add(p1);
            values[p1] = (p2, p3);
            return (int)swCustomInfoAddResult_e.swCustomInfoAddResult_AddedOrChanged;
        }

        public dynamic Delete2(string p1)
        {
            if (!names.Remove(p1))
                return (int)swCustomInfoDeleteResult_e.swCustomInfoDeleteResult_NotPresent;
            values.Remove(p1);
            return (int)swCustomInfoDeleteResult_e.swCustomInfoDeleteResult_OK;
        }

        public dynamic Get6(string p1, bool p2, out string p3, out string p4, out bool p5, out bool p6)
        {
            bool present = values.TryGetValue(p1, out var entry);
            // Both the raw and the resolved value are the stored text, unlike SolidWorks, which
            // evaluates expressions and links in the text for the resolved value.
            p3 = p4 = present ? entry.Value : string.Empty;
            p5 = present;
            p6 = false;
            return (int)(present ? swCustomInfoGetResult_e.swCustomInfoGetResult_ResolvedValue : swCustomInfoGetResult_e.swCustomInfoGetResult_NotPresent);
        }

        public int GetAll3(ref object p1, ref object p2, ref object p3, ref object p4, ref object p5)
        {
            p1 = names.ToArray();
            p2 = names.Select(n => values[n].Type).ToArray();
            p3 = p4 = names.Select(n => values[n].Value).ToArray();
            // Every property reports no link to a parent property here; SolidWorks reports for
            // each property whether it is linked.
            p5 = names.Select(n => 0).ToArray();
            return names.Count;
        }

        public string[] GetNames() => names.Count == 0 ? null : names.ToArray();

        public dynamic GetType2(string p1) => values.TryGetValue(p1, out var entry) ? entry.Type : (int)swCustomInfoType_e.swCustomInfoUnknown;
    }
}
