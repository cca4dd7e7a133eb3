namespace Zenledex.NcCosting.GUI.Properties {
    /// <summary>
    ///   The icons of the machine and tool buttons, embedded as PNG files (blank placeholders).
    /// </summary>
    internal class ResIcons {
        
        private static byte[] GetIcon(string name) {
            using (global::System.IO.Stream stream = typeof(ResIcons).Assembly.GetManifestResourceStream("Zenledex.NcCosting.GUI.Properties." + name + ".png"))
            using (global::System.IO.MemoryStream memory = new global::System.IO.MemoryStream()) {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
        
        internal static byte[] machine_add => GetIcon("machine_add");
        
        internal static byte[] machine_remove => GetIcon("machine_remove");
        
        internal static byte[] tool_add => GetIcon("tool_add");
        
        internal static byte[] tool_remove => GetIcon("tool_remove");
    }
}
