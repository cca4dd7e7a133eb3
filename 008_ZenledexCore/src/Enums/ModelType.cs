/*
 * Model kind from IModel.GetModelType; None is the default and PartDocument aliases Part.
 */
namespace Zenledex.Core.Enums
{
    public enum ModelType
    {
        None,
        Part,
        Assembly,
        PartDocument = Part,
    }
}
