// Stands in for Shutdown.LogOff, which ends the Windows session (ExitWindowsEx). The session here
// is the program itself, so logging off ends the program.
using System.Windows.Forms;

namespace VeltaRio
{
    public static class Shutdown
    {
        public static void LogOff()
        {
            Application.Exit();
        }
    }
}
