// Stands in for the dwmapi call DwmIsCompositionEnabled. X has no desktop window manager
// composition, so it answers false (tool tips fall back to balloons).
namespace VeltaRio.Helper.MyAssembly.BaseClassLib
{
    public static class NativeMethods
    {
        public static bool DwmIsCompositionEnabled()
        {
            return false;
        }
    }
}
