/*
 * Builds export names by concatenating a stored list of naming items, each of which turns a
 * component, body or order number into text. The list is static and shared. The private
 * constructor behind Instance fills it during static initialization, falling back to a default
 * pattern when the database holds none. Saving rejects an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DStVAssistant.Settings.Database;
using Zenledex.Core;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Wrapper;

namespace DStVAssistant.Settings
{
    public class NamingSettings : ISettings
    {
        public static NamingSettings Instance { get; private set; } = new NamingSettings();
        public static List<NamingSettingsItem> NamingSettingsItems { get; set; }

        /// <summary>
        /// Joins item outputs in list order with no separator, so separators must be PlainText
        /// items. With the default list, position 12, component "Beam" and body "Body1" give
        /// "12-Beam-Body1".
        /// </summary>
        public static string Apply(Component component, IBody solidBody, string orderNumber)
        {
            return NamingSettingsItems.Aggregate("", (acc, next) => acc + next.Apply(component, solidBody, orderNumber));
        }

        private NamingSettings()
        {
            LoadFromDatabase();
        }

        public void LoadFromDatabase()
        {
            NamingSettingsItems = SettingsDatabase.GetNamingSettings();
            // An empty stored list is replaced by position, component name and body name,
            // separated by dashes.
            if (NamingSettingsItems.Count == 0)
            {
                NamingSettingsItems = new List<NamingSettingsItem>
                {
                    new NamingSettingsItem(NamingSettingsItem.ItemType.PosNumber, ""),
                    new NamingSettingsItem(NamingSettingsItem.ItemType.PlainText, "-"),
                    new NamingSettingsItem(NamingSettingsItem.ItemType.ComponentName, ""),
                    new NamingSettingsItem(NamingSettingsItem.ItemType.PlainText, "-"),
                    new NamingSettingsItem(NamingSettingsItem.ItemType.BodyName, "")
                };
            }
        }

        public void SaveToDatabase()
        {
            if (NamingSettingsItems.Count == 0)
            {
                throw new Exception("Empty list is not permitted");
            }

            SettingsDatabase.SetNamingSettings(NamingSettingsItems);
        }
    }

    public class NamingSettingsItem
    {
        /// <summary>
        /// Explicit values keep each member's number fixed even if members are reordered.
        /// </summary>
        public enum ItemType
        {
            PosNumber = 0,
            ComponentName = 1,
            PlainText = 2,
            AssemblyName = 3,
            OrderNumber = 4,
            CustomProperty = 5,
            BodyName = 6,
        }

        public ItemType Type { get; private set; }
        public string Value { get; private set; }

        public NamingSettingsItem(ItemType type, string value)
        {
            Type = type;
            Value = value;
        }

        /// <summary>
        /// component must not be null. solidBody is read only by BodyName, and orderNumber only by
        /// OrderNumber.
        /// </summary>
        public string Apply(Component component, IBody solidBody, string orderNumber)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }

            switch (Type)
            {
                case ItemType.PosNumber:
                    return GetPosNumber(component).ToString(CultureInfo.InvariantCulture);
                case ItemType.ComponentName:
                    return component?.ShortName ?? "";
                case ItemType.PlainText:
                    return Value ?? "";
                case ItemType.AssemblyName:
                    if (Solidworks.ActiveAssembly == null)
                    {
                        return "";
                    }

                    // Replace is case-sensitive, so only a lowercase ".sldasm" is stripped from
                    // the title.
                    return Solidworks.ActiveDoc?.GetTitle()?.Replace(".sldasm", "") ?? "";
                case ItemType.OrderNumber:
                    return orderNumber ?? "";
                case ItemType.CustomProperty:
                    // For this item, Value is the name of the custom property to read.
                    return component.GetModelDoc()?.GetCustomPropertyManager()?.GetStringPropertyOrEmpty(Value) ?? "";
                case ItemType.BodyName:
                    return solidBody.Name;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Any failure while looking up the assigned number gives 0, so naming goes on even when no
        /// number is available.
        /// </summary>
        private uint GetPosNumber(Component component)
        {
            try
            {
                return Zenledex.MetaData.PositionNumbers.Manager.GetAssignedNumberInAssembly(component, Solidworks.ActiveAssembly);
            }
            catch
            {
                return 0u;
            }
        }
    }
}
