/*
 * Gives the new-rule dialog a fresh SetupRule to edit through pass-through properties, and lists
 * every SetupRuleType for selection. Callers read the finished rule from Rule.
 */
using Zenledex.NcCosting.Machines;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.NcCosting.GUI.ViewModels
{
    public class RuleDialogViewModel
    {
        public SetupRule Rule { get; private set; }
        public List<SetupRuleType> RuleTypes { get; set; }

        public RuleDialogViewModel()
        {
            Rule = new SetupRule();
            // Enum.GetValues lists every defined rule type in declaration order.
            RuleTypes = ((SetupRuleType[])Enum.GetValues(typeof(SetupRuleType))).ToList();
        }

        public SetupRuleType RuleType { get => Rule.RuleType; set => Rule.RuleType = value; }
        public double RuleValue { get => Rule.RuleValue; set => Rule.RuleValue = value; }
        public double Cost { get => Rule.Cost; set => Rule.Cost = value; }
        public double Time { get => Rule.Time; set => Rule.Time = value; }
    }
}
