// Stands in for MessageBoxManager, the Windows hook (SetWindowsHookEx on user32) that renames the
// buttons of every MessageBox shown by the thread. Mono draws its own message boxes, so the
// stand-in keeps the texts and whether the hook is registered.
namespace VeltaRio
{
    public static class MessageBoxManager
    {
        public static string Cancel = "&Cancel";
        public static string Yes = "&Yes";
        public static string No = "&No";

        public static bool Registered { get; private set; }

        public static void Register()
        {
            if (Registered)
            {
                throw new System.NotSupportedException("One hook per thread allowed.");
            }

            Registered = true;
        }

        public static void Unregister()
        {
            Registered = false;
        }
    }
}
