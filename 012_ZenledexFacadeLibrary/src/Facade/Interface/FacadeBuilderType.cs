/*
 * Chooses which builder to create: a facade or a roof extension.
 */
namespace Zenledex.FacadeLibrary.Facade.Interface
{
    public enum FacadeBuilderType
    {
        Facade = 0,
        RoofExtension = 1
    }
}
