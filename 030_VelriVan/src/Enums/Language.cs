/*
 * Two supported languages; English is the default zero value.
 */
namespace VelriVan.Enums
{
    public enum Language
    {
        English,
        German
    }
}
