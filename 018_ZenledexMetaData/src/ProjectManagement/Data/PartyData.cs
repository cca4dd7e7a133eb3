/*
 * Holds the eight text fields of a party and converts them to and from an XML element with one
 * child per field in a fixed order; missing or null values become empty strings.
 */
using System.Xml.Linq;

namespace Zenledex.MetaData.ProjectManagement.Data
{
    /// <summary>
    /// Name and address of a party of the project (author or customer).
    /// </summary>
    public class PartyData
    {
        /// <summary>
        /// Child element names, in the same order as the values array built in ToXElement; the two
        /// must stay aligned index by index.
        /// </summary>
        private static readonly string[] Keys = { "Name", "Company", "Country", "City", "ZipCode", "Street", "Number", "Telephone" };

        public string Name { get; set; } = "";
        public string Company { get; set; } = "";
        public string Country { get; set; } = "";
        public string City { get; set; } = "";
        public string ZipCode { get; set; } = "";
        public string Street { get; set; } = "";
        public string Number { get; set; } = "";
        public string Telephone { get; set; } = "";

        public PartyData()
        {
        }

        /// <summary>
        /// Reads the values written by <see cref="ToXElement"/>; a missing value stays empty.
        /// </summary>
        public PartyData(XElement element)
        {
            // A null element and a missing child both read as an empty string, so partial XML
            // never fails.
            string Read(string key) => element?.Element(key)?.Value ?? "";
            Name = Read("Name");
            Company = Read("Company");
            Country = Read("Country");
            City = Read("City");
            ZipCode = Read("ZipCode");
            Street = Read("Street");
            Number = Read("Number");
            Telephone = Read("Telephone");
        }

        public XElement ToXElement(string name)
        {
            string[] values = { Name, Company, Country, City, ZipCode, Street, Number, Telephone };
            var element = new XElement(name);
            for (int i = 0; i < Keys.Length; i++)
                element.Add(new XElement(Keys[i], values[i] ?? ""));
            return element;
        }
    }
}
