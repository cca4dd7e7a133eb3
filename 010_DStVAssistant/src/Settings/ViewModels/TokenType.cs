/*
 * Token kinds, ranging from plain text to names, numbers and custom properties.
 */
namespace DStVAssistant.Settings.ViewModels
{
    public enum TokenType
    {
        PosNumber,
        ComponentName,
        PlainText,
        AssemblyName,
        OrderNumber,
        CustomProperty,
        BodyName
    }
}
