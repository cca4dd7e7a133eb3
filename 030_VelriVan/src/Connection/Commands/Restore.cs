/*
 * Converts a BoltDocument into a CONNMGR XML list in the constructor and sends it with the
 * document's diameter key as a RESTORE command. The reply is later parsed into an XmlString. Each
 * entry of the document's order becomes one VAL element holding the position ID, a component type
 * and a library ID. The gap position is handled separately from the components.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using VelriVan.Connection.Results;
using VelriVan.Data;
using VelriVan.Enums;

namespace VelriVan.Connection.Commands
{
    internal class Restore : Command
    {
        internal XmlString Result { get; private set; }
        internal BoltDocument InputDocument { get; }
        internal string XmlString { get; }

        internal Restore(BoltDocument input)
        {
            this.InputDocument = input ?? throw new ArgumentNullException(nameof(input));
            List<XElement> list = new List<XElement>();
            // The second tuple value is ignored, and the VAL elements follow the sequence of
            // Order.
            foreach ((int order, double _) in this.InputDocument.Order)
            {
                List<XElement> structure = new List<XElement>
                {
                    XmlUtils.NewElement("ID", order)
                };

                if (order == this.InputDocument.GapId)
                {
                    // It is the gap, therefore there is no lib ID.
                    structure.Add(XmlUtils.NewElement("TYPE", "GAP", true));
                    // The gap gets a LIBID only when a gap with a nonzero length exists; for
                    // example, a length of 0.003 is sent as 3.
                    if (input.Gap != null && input.Gap.Length != 0d)
                    {
                        double mm = input.Gap.Length * 1000;  // unit conversion
                        structure.Add(XmlUtils.NewElement("LIBID", mm.ToString(CultureInfo.InvariantCulture)));
                    }
                }
                else
                {
                    BoltComponent comp = this.InputDocument.Members[order];
                    // A member that is not a Screw, Washer or Nut keeps the empty string as its
                    // TYPE.
                    string type = string.Empty;

                    if (comp is Screw)
                    {
                        type = "SCREW";
                    }
                    else if (comp is Washer)
                    {
                        type = "WASHER";
                    }
                    else if (comp is Nut)
                    {
                        type = "NUT";
                    }

                    structure.Add(XmlUtils.NewElement("TYPE", type, true));
                    structure.Add(XmlUtils.NewElement("LIBID", comp.LibrayId));
                }

                list.Add(XmlUtils.NewList("VAL", true, structure));
            }

            XElement root = new XElement("CONNMGR", list);
            // Building the XML once here means Serialize only joins strings. Disabling formatting
            // keeps the XML free of line breaks and indentation inside the command.
            this.XmlString = root.ToString(SaveOptions.DisableFormatting);
        }

        internal override string Serialize()
        {
            return "RESTORE " + this.InputDocument.DiameterKey + " " + this.XmlString + END;
        }

        internal override void SetResult(IList<byte> response)
        {
            this.Result = new XmlString(response);
        }
    }
}
