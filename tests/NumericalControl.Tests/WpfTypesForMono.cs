using System;
using System.Reflection;
using System.Reflection.Emit;

namespace NumericalControl.Tests
{
    /// <summary>
    /// Mono has no WPF. Entity Framework reads all types of the costing assembly, whose views and converters
    /// derive from WPF types; this gives it bare WPF types of those names, built when the runtime asks for them.
    /// No window is ever shown.
    /// </summary>
    internal static class WpfTypesForMono
    {
        private static Assembly presentationFramework;

        internal static void Register()
        {
            if (Type.GetType("Mono.Runtime") == null) return;
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
                args.Name.StartsWith("PresentationFramework,") ? presentationFramework ?? (presentationFramework = Build()) : null;
        }

        private static Assembly Build()
        {
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework") { Version = new Version(4, 0, 0, 0) }, AssemblyBuilderAccess.Run);
            var module = assembly.DefineDynamicModule("PresentationFramework");
            foreach (string name in new[] { "System.Windows.Window", "System.Windows.Controls.UserControl", "System.Windows.Controls.ListView", "System.Windows.Controls.TextBox" })
                module.DefineType(name, TypeAttributes.Public | TypeAttributes.Class).CreateType();
            module.DefineType("System.Windows.Data.IValueConverter", TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract).CreateType();
            Type button = DefineEnum(module, "System.Windows.MessageBoxButton");
            Type result = DefineEnum(module, "System.Windows.MessageBoxResult");
            var messageBox = module.DefineType("System.Windows.MessageBox", TypeAttributes.Public | TypeAttributes.Class);
            var il = messageBox.DefineMethod("Show", MethodAttributes.Public | MethodAttributes.Static, result, new[] { typeof(string), typeof(string), button }).GetILGenerator();
            il.Emit(OpCodes.Ldc_I4_0);
            il.Emit(OpCodes.Ret);
            messageBox.CreateType();
            return assembly;
        }

        private static Type DefineEnum(ModuleBuilder module, string name)
        {
            var builder = module.DefineEnum(name, TypeAttributes.Public, typeof(int));
            builder.DefineLiteral("OK", 0);
            return builder.CreateType();
        }
    }
}
