// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): CommandGroup.CommandID[index], a COM indexed property.
namespace SolidWorks.Interop.sldworks
{
    public interface CommandIDList
    {
        int this[int index] { get; }
    }
}
