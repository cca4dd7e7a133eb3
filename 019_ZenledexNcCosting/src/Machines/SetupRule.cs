/*
 * Converts a measured quantity into a whole number of machine setups, then into total cost and
 * time. These are returned both as out parameters and inside an XML element.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Zenledex.NcCosting.Machines
{
    public class SetupRule
    {
        public int SetupRuleId { get; set; }
        public SetupRuleType RuleType { get; set; }
        public double RuleValue { get; set; }
        public double Cost { get; set; }
        public double Time { get; set; }

        public XElement ToXml(double totalXInterval, double totalQInterval, double toolQuantity, out double totalCost, out double totalTime)
        {
            int setupAmount = 0;
            switch (RuleType)
            {
                case SetupRuleType.XCoordinateRange:
                    // Ceiling rounds partial ranges up, so an X range of 2500 with RuleValue 1000
                    // needs 3 setups. Rule types without a case keep 0 setups and produce zero
                    // cost and time.
                    setupAmount = (int)Math.Ceiling(totalXInterval / RuleValue);
                    break;
                case SetupRuleType.QCoordinateRange:
                    setupAmount = (int)Math.Ceiling(totalQInterval / RuleValue);
                    break;
                case SetupRuleType.ToolQuantity:
                    setupAmount = (int)Math.Ceiling(toolQuantity / RuleValue);
                    break;
            }

            // The totals also leave through the out parameters, so callers can add them up without
            // parsing the XML.
            totalCost = setupAmount * Cost;
            totalTime = setupAmount * Time;

            XElement xSetupRule = new XElement("MachineSetupRule");
            xSetupRule.Add(new XElement("RuleType", RuleType.ToString()));
            xSetupRule.Add(new XElement("RuleValue", RuleValue.ToString(CultureInfo.InvariantCulture)));
            xSetupRule.Add(new XElement("RuleCost", Cost.ToString(CultureInfo.InvariantCulture)));
            xSetupRule.Add(new XElement("RuleTime", Time.ToString(CultureInfo.InvariantCulture)));

            // The element holds the rule's inputs first, then the computed setup count and totals.
            xSetupRule.Add(new XElement("SetupProcessQuantity", setupAmount.ToString(CultureInfo.InvariantCulture)));
            xSetupRule.Add(new XElement("Cost", totalCost.ToString(CultureInfo.InvariantCulture)));
            xSetupRule.Add(new XElement("Time", totalTime.ToString(CultureInfo.InvariantCulture)));

            return xSetupRule;
        }
    }
}
