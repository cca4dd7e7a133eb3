/*
 * Keeps a PMData object and an XML attribute feature on an assembly document in step, finding the
 * feature by the fixed AttributeName. The main constructor either creates the feature and writes
 * the given data, overwrites an existing feature's tree, or rebuilds storedData from the tree
 * already saved. storedData is a public field, so edits to it reach the document only when
 * StoreCurrentValue writes them back. GetPMData turns a header accessor key into one text field of
 * the stored data.
 */
using Zenledex.Core.Wrapper;
using System;

namespace Zenledex.MetaData.ProjectManagement.Data
{
    public class PMAttribute
    {
        public PMData storedData;
        public const string AttributeName = "KlPMData";
        private readonly XmlAttribute attribute;

        /// <summary>
        /// data must be non-null even when an existing feature is kept and data is then ignored.
        /// </summary>
        public PMAttribute(AssemblyDoc assembly, PMData data, bool overwrite = false)
        {
            if (assembly == null)           throw new ArgumentNullException("assembly");
            if (data == null)               throw new ArgumentNullException("data");
            if (assembly.GetFeatureByName(AttributeName) == null)
            {
                attribute = XmlAttribute.CreateAttributeInAssembly(assembly, AttributeName);
                attribute.XmlTree = data.CreateXMLTree();
                storedData = data;
            }
            else
            {
                // A feature with this name already exists, so it is reused as an XmlAttribute
                // instead of a second one being created.
                attribute = assembly.GetFeatureByName(AttributeName).GetAsSpecificFeature<XmlAttribute>();

                if (overwrite == true)
                {
                    attribute.XmlTree = data.CreateXMLTree();
                    storedData = data;
                }
                else
                {
                    // Without overwrite, the saved tree wins and the data argument is discarded.
                    storedData = new PMData(attribute.XmlTree);
                }
            }
        }

        public static bool HasPMAttribute(AssemblyDoc assembly)
        {
            return assembly.GetFeatureByName(AttributeName) != null;
        }

        /// <summary>
        /// Unlike the other constructor, this one does no null checks and reads storedData from the
        /// attribute's current tree.
        /// </summary>
        public PMAttribute(XmlAttribute xmlAttribute)
        {
            attribute = xmlAttribute;
            storedData = new PMData(attribute.XmlTree);
        }

        /// <summary>
        /// Call this after changing storedData, or the attribute keeps its old tree.
        /// </summary>
        public void StoreCurrentValue()
        {
            attribute.XmlTree = storedData.CreateXMLTree();
        }


        /// <summary>
        /// Unhandled keys return an empty string rather than throwing, so callers always get text.
        /// </summary>
        internal string GetPMData(HeaderAccessor accessor)
        {
            switch (accessor.Accessor)
            {
                case HeaderAccessor.AccessorKey.AuthorName:
                    return storedData.Author.Name;
                case HeaderAccessor.AccessorKey.AuthorCompany:
                    return storedData.Author.Company;
                case HeaderAccessor.AccessorKey.AuthorCountry:
                    return storedData.Author.Country;
                case HeaderAccessor.AccessorKey.AuthorCity:
                    return storedData.Author.City;
                case HeaderAccessor.AccessorKey.AuthorZipCode:
                    return storedData.Author.ZipCode;
                case HeaderAccessor.AccessorKey.AuthoStreet:
                    return storedData.Author.Street;
                case HeaderAccessor.AccessorKey.AuthorHouseNumber:
                    return storedData.Author.Number;
                case HeaderAccessor.AccessorKey.AuthorTelephone:
                    return storedData.Author.Telephone;
                case HeaderAccessor.AccessorKey.CustomerName:
                    return storedData.Customer.Name;
                case HeaderAccessor.AccessorKey.CustomerCompany:
                    return storedData.Customer.Company;
                case HeaderAccessor.AccessorKey.CustomerCountry:
                    return storedData.Customer.Country;
                case HeaderAccessor.AccessorKey.CustomerCity:
                    return storedData.Customer.City;
                case HeaderAccessor.AccessorKey.CustomerZipCode:
                    return storedData.Customer.ZipCode;
                case HeaderAccessor.AccessorKey.Customertreet:
                    return storedData.Customer.Street;
                case HeaderAccessor.AccessorKey.CustomerHouseNumber:
                    return storedData.Customer.Number;
                case HeaderAccessor.AccessorKey.CustomerTelephone:
                    return storedData.Customer.Telephone;
                case HeaderAccessor.AccessorKey.Other:
                    // For Other, the accessor's CustomKey is checked first, so a key missing from
                    // CustomData yields an empty string.
                    if (!storedData.CustomData.ContainsKey(accessor.CustomKey))
                        return string.Empty;
                    else
                        return storedData.CustomData[accessor.CustomKey];
                default:
                    return string.Empty;
            }
        }
    }
}
