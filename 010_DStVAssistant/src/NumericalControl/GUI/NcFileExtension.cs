/*
 * Choice between the two NC file extensions, Nc and Nc1.
 */
namespace DStVAssistant.NumericalControl.GUI
{
    public enum NcFileExtension
    {
        Nc,
        Nc1
    }
}
