// Stand-in for the licence client library: the product a licence is asked for.
namespace Zenledex.License.Client
{
    public class ProductInfo
    {
        public string ProductCode { get; }
        public string Version { get; }

        public ProductInfo(string partnerKey, string productCode, string version)
        {
            ProductCode = productCode;
            Version = version;
        }
    }
}
