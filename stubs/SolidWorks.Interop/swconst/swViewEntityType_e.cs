// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swViewEntityType_e
    {
        swViewEntityType_Edge = 0,
        swViewEntityType_Face = 1,
        swViewEntityType_Vertex = 2
    }
}
