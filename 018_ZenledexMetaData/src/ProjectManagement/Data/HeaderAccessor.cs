namespace Zenledex.MetaData.ProjectManagement.Data
{
    /// <summary>
    /// Names one header value of the project data; <see cref="AccessorKey.Other"/> names an entry of the custom data by <see cref="CustomKey"/>.
    /// </summary>
    public class HeaderAccessor
    {
        public enum AccessorKey
        {
            AuthorName,
            AuthorCompany,
            AuthorCountry,
            AuthorCity,
            AuthorZipCode,
            AuthoStreet,
            AuthorHouseNumber,
            AuthorTelephone,
            CustomerName,
            CustomerCompany,
            CustomerCountry,
            CustomerCity,
            CustomerZipCode,
            Customertreet,
            CustomerHouseNumber,
            CustomerTelephone,
            Other
        }

        public AccessorKey Accessor { get; }

        public string CustomKey { get; }

        public HeaderAccessor(AccessorKey accessor, string customKey = null)
        {
            Accessor = accessor;
            CustomKey = customKey;
        }
    }
}
