/*
 * Declares an empty marker attribute usable on properties and fields only.
 */
using System;

namespace ProfileManager.Models.Misc
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class PresetAttribute : System.Attribute
    {
    }

}
