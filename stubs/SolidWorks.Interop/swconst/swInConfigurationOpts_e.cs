// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swInConfigurationOpts_e
    {
        swAllConfiguration = 0,
        swThisConfiguration = 1
    }
}
