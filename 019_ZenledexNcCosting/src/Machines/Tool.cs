/*
 * Describes a tool through three separate choices of measurement. DomainType and its inclusive
 * limits decide whether the tool can take a ProcessingStep. FactorDomain and TimeDomain pick the
 * measurements that CostingFactor and TimeFactor multiply to give cost and time. ToXML writes
 * these settings as nested elements.
 */
using Zenledex.NcCosting.Machines.ProcessingSteps;
using System.Xml.Linq;

namespace Zenledex.NcCosting.Machines
{
    public class Tool
    {
        public int ToolId { get; set; }
        public string Name { get; set; }
        public ProcessingSteps.ProcessingStepType ProcessingStepType { get; set; }
        public DomainType DomainType { get; set; }
        public double LowerLimit { get; set; }
        public double UpperLimit { get; set; }
        public DomainType FactorDomain { get; set; }
        public DomainType TimeDomain { get; set; }
        public double CostingFactor { get; set; }
        public double TimeFactor { get; set; }
        /// <summary>
        /// Both limits are inclusive. With Diameter limits 5 and 12, a 10 mm Bore passes, while a
        /// Milling, whose Diameter is -1, fails. Only the measurement named by DomainType is
        /// tested, and an unhandled DomainType returns false.
        /// </summary>
        public bool IsCapable(ProcessingStep processingStep)
        {
            switch (DomainType)
            {
                case DomainType.Diameter:
                    return processingStep.Diameter >= LowerLimit && processingStep.Diameter <= UpperLimit;
                case DomainType.Volume:
                    return processingStep.Volume >= LowerLimit && processingStep.Volume <= UpperLimit;
                case DomainType.Distance:
                    return processingStep.Distance >= LowerLimit && processingStep.Distance <= UpperLimit;
                case DomainType.Thickness:
                    return processingStep.Thickness >= LowerLimit && processingStep.Thickness <= UpperLimit;
                case DomainType.Section:
                    return processingStep.Section >= LowerLimit && processingStep.Section <= UpperLimit;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Cost is the chosen measurement times CostingFactor: a Bore volume of about 157.1 with a
        /// factor of 0.02 costs about 3.14. A -1 placeholder measurement gives the negated factor,
        /// and an unhandled FactorDomain returns -1.
        /// </summary>
        public double GetCost(ProcessingStep processingStep)
        {
            switch (FactorDomain)
            {
                case DomainType.Diameter:
                    return processingStep.Diameter * CostingFactor;
                case DomainType.Volume:
                    return processingStep.Volume * CostingFactor;
                case DomainType.Distance:
                    return processingStep.Distance * CostingFactor;
                case DomainType.Thickness:
                    return processingStep.Thickness * CostingFactor;
                case DomainType.Section:
                    return processingStep.Section * CostingFactor;
                default:
                    return -1;
            }
        }
        /// <summary>
        /// Follows the same scheme as GetCost but uses TimeDomain and TimeFactor, so a Burn
        /// distance of 200 with a factor of 0.05 takes 10.
        /// </summary>
        public double GetTime(ProcessingStep processingStep)
        {
            switch (TimeDomain)
            {
                case DomainType.Diameter:
                    return processingStep.Diameter * TimeFactor;
                case DomainType.Volume:
                    return processingStep.Volume * TimeFactor;
                case DomainType.Distance:
                    return processingStep.Distance * TimeFactor;
                case DomainType.Thickness:
                    return processingStep.Thickness * TimeFactor;
                case DomainType.Section:
                    return processingStep.Section * TimeFactor;
                default:
                    return -1;
            }
        }
        /// <summary>
        /// The limits go under DomainSetting and both measurement-and-factor pairs under
        /// CostingSettings. Enum values are written by name, and doubles are written through LINQ
        /// to XML's culture-invariant number formatting.
        /// </summary>
        public XElement ToXML()
        {
            XElement root = new XElement("Tool");

            root.Add(new XElement("Name", Name));

            XElement domainType = new XElement("DomainSetting");
            domainType.Add(new XElement("Type", DomainType.ToString()));
            domainType.Add(new XElement("LowerLimit", LowerLimit));
            domainType.Add(new XElement("UpperLimit", UpperLimit));
            root.Add(domainType);

            XElement inferences = new XElement("CostingSettings");
            inferences.Add(new XElement("CostingVariable", FactorDomain.ToString()));
            inferences.Add(new XElement("CostingFactor", CostingFactor));
            inferences.Add(new XElement("TimingVariable", TimeDomain.ToString()));
            inferences.Add(new XElement("TimingFactor", TimeFactor));
            root.Add(inferences);

            return root;
        }
    }
}
