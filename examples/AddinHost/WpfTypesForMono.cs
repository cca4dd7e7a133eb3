// Mono has no WPF. Reading an add-in's types (Entity Framework does, for its entity classes' assembly) and compiling
// its methods load the WPF types they name. This gives bare types of those names (read with Mono's Mono.Cecil from the
// assemblies beside the add-in) when the runtime asks for PresentationFramework or PresentationCore. No window is ever
// shown (a message box keeps its text in Messages); under .NET Framework nothing is registered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace AddinHost
{
    public static class WpfTypesForMono
    {
        /// <summary>
        /// Simple names of the faked assemblies; both are built together on the first request for
        /// either.
        /// </summary>
        private static readonly string[] WpfAssemblies = { "PresentationFramework", "PresentationCore" };
        /// <summary>
        /// For each WPF assembly, the full names of the referenced types with their kind: 'i'
        /// interface, 'v' value type (built as an int enum) or 'c' class.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, char>> typesByAssembly = new Dictionary<string, Dictionary<string, char>>();
        /// <summary>
        /// Stays empty until Build runs; the resolve handler treats an empty map as its signal to
        /// build.
        /// </summary>
        private static readonly Dictionary<string, Assembly> built = new Dictionary<string, Assembly>();
        /// <summary>
        /// Cecil member references whose declaring type lives in a WPF assembly. The same member
        /// may appear from several modules; Build skips the repeats.
        /// </summary>
        private static readonly List<dynamic> members = new List<dynamic>();
        /// <summary>
        /// Maps each type full name to its built enum or type builder; Map reads it so that
        /// signatures refer to the fakes.
        /// </summary>
        private static readonly Dictionary<string, Type> fakes = new Dictionary<string, Type>();
        /// <summary>The texts of the message boxes shown.</summary>
        public static List<string> Messages { get; } = new List<string>();

        /// <summary>
        /// Only scans here; nothing is built until the runtime first asks for a WPF assembly.
        /// </summary>
        public static void Register(string addinPath)
        {
            // The Mono.Runtime type exists only under Mono, so on .NET Framework this returns at
            // once.
            if (Type.GetType("Mono.Runtime") == null) return;
            // Cecil is used through reflection and dynamic, so the host needs no compile-time
            // reference to it.
            Type moduleDefinition = Assembly.Load("Mono.Cecil, Version=0.11.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756").GetType("Mono.Cecil.ModuleDefinition");
            foreach (string path in Directory.GetFiles(Path.GetDirectoryName(addinPath), "*.dll"))
            {
                dynamic module;
                // Files that Cecil cannot read as modules are skipped.
                try { module = moduleDefinition.GetMethod("ReadModule", new[] { typeof(string) }).Invoke(null, new object[] { path }); }
                catch (TargetInvocationException) { continue; }
                if (!((IEnumerable<dynamic>)module.AssemblyReferences).Any(reference => Array.IndexOf(WpfAssemblies, (string)reference.Name) >= 0))
                    continue;
                // Interfaces implemented by this module's own types, so a WPF reference used that
                // way is built as an interface.
                var interfaces = new HashSet<string>();
                foreach (dynamic type in module.GetTypes())
                {
                    foreach (dynamic implemented in type.Interfaces)
                        interfaces.Add((string)implemented.InterfaceType.FullName);
                    // Reading the signatures marks the references used as value types.
                    foreach (dynamic field in type.Fields)
                        Touch(field.FieldType);
                    foreach (dynamic method in type.Methods)
                    {
                        Touch(method.ReturnType);
                        foreach (dynamic parameter in method.Parameters)
                            Touch(parameter.ParameterType);
                        if (!method.HasBody) continue;
                        foreach (dynamic variable in method.Body.Variables)
                            Touch(variable.VariableType);
                        // Operands may be method, field or type references, or other values such
                        // as strings and labels, which Touch ignores.
                        foreach (dynamic instruction in method.Body.Instructions)
                            Touch(instruction.Operand);
                    }
                }
                foreach (dynamic reference in module.GetTypeReferences())
                    Add(reference, interfaces.Contains((string)reference.FullName) ? 'i' : reference.IsValueType ? 'v' : 'c');
                foreach (dynamic member in module.GetMemberReferences())
                    if (Array.IndexOf(WpfAssemblies, (string)member.DeclaringType.Scope?.Name) >= 0)
                        members.Add(member);
            }
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                string name = new AssemblyName(args.Name).Name;
                // The lock makes concurrent resolves build only once. The lock is re-entrant, and
                // built already holds both names once Build reaches Map, so a resolve raised from
                // inside Build does not start it again.
                lock (built)
                {
                    if (built.Count == 0 && Array.IndexOf(WpfAssemblies, name) >= 0)
                        Build();
                    // Any other name gives null, leaving it to other handlers.
                    return built.TryGetValue(name, out var assembly) ? assembly : null;
                }
            };
        }

        /// <summary>
        /// Reads the signature parts of a member reference, recursing through method return and
        /// parameter types, field types and generic arguments. Null and plain type references match
        /// no case.
        /// </summary>
        private static void Touch(object member)
        {
            dynamic reference = member;
            switch (member?.GetType().Name)
            {
                case "MethodReference":
                case "MethodDefinition":
                case "GenericInstanceMethod":
                    Touch(reference.ReturnType);
                    foreach (dynamic parameter in reference.Parameters)
                        Touch(parameter.ParameterType);
                    break;
                case "FieldReference":
                case "FieldDefinition":
                    Touch(reference.FieldType);
                    break;
                case "GenericInstanceType":
                    foreach (dynamic argument in reference.GenericArguments)
                        Touch(argument);
                    break;
            }
        }

        private static void Add(dynamic reference, char kind)
        {
            if (reference == null) return;
            // GetElementType strips arrays and by-ref types, so T[] or ref T is recorded as T.
            reference = reference.GetElementType();
            string scope = reference.Scope?.Name;
            string fullName = reference.FullName;
            // Names with '/' (Cecil's nested types) or a backtick (generic types) get no fake.
            if (Array.IndexOf(WpfAssemblies, scope) < 0 || fullName.Contains("/") || fullName.Contains("`")) return;
            if (!typesByAssembly.TryGetValue(scope, out var types))
                typesByAssembly[scope] = types = new Dictionary<string, char>();
            types[fullName] = kind;
        }

        /// <summary>
        /// The types, then their members as the assemblies call them: every body throws, as WPF is not there.
        /// </summary>
        private static void Build()
        {
            var modules = new Dictionary<string, ModuleBuilder>();
            var builders = new List<TypeBuilder>();
            foreach (string name in WpfAssemblies)
            {
                // Both assemblies are defined even when no types were recorded, so the resolver
                // answers them with a built assembly; with Run access they stay in memory only.
                var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name) { Version = new Version(4, 0, 0, 0) }, AssemblyBuilderAccess.Run);
                built[name] = assembly;
                var module = modules[name] = assembly.DefineDynamicModule(name);
                if (!typesByAssembly.TryGetValue(name, out var types)) continue;
                foreach (var type in types)
                {
                    // Value types become empty int-based enums, created at once. Because they are
                    // not type builders, their members are skipped below.
                    if (type.Value == 'v')
                        fakes[type.Key] = module.DefineEnum(type.Key, TypeAttributes.Public, typeof(int)).CreateType();
                    else
                    {
                        var builder = module.DefineType(type.Key, type.Value == 'i' ? TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract : TypeAttributes.Public | TypeAttributes.Class);
                        builders.Add(builder);
                        fakes[type.Key] = builder;
                    }
                }
            }
            // Full names already defined, since several modules can list the same member.
            var defined = new HashSet<string>();
            foreach (dynamic member in members)
            {
                if (!(fakes.TryGetValue((string)member.DeclaringType.FullName, out var owner) && owner is TypeBuilder builder) || !defined.Add((string)member.FullName))
                    continue;
                if (member.GetType().Name == "FieldReference")
                {
                    Type fieldType = Map(member.FieldType);
                    // Every field becomes public static, interfaces get no fields, and a field
                    // whose type Map cannot give is dropped.
                    if (fieldType != null && !owner.IsInterface)
                        builder.DefineField((string)member.Name, fieldType, FieldAttributes.Public | FieldAttributes.Static);
                    continue;
                }
                Type returnType = Map(member.ReturnType);
                var parameters = ((IEnumerable<dynamic>)member.Parameters).Select(parameter => (Type)Map(parameter.ParameterType)).ToArray();
                // A member that is generic, or whose signature names a type Map cannot give, is
                // left out.
                if (returnType == null || parameters.Contains(null) || member.HasGenericParameters)
                    continue;
                ILGenerator il;
                if ((string)member.Name == ".ctor")
                    il = builder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, parameters).GetILGenerator();
                else if (owner.IsInterface)
                {
                    // Interface methods are abstract and get no body.
                    builder.DefineMethod((string)member.Name, MethodAttributes.Public | MethodAttributes.Abstract | MethodAttributes.Virtual | MethodAttributes.NewSlot, returnType, parameters);
                    continue;
                }
                else
                    il = builder.DefineMethod((string)member.Name, MethodAttributes.Public | (member.HasThis ? MethodAttributes.Virtual : MethodAttributes.Static), returnType, parameters).GetILGenerator();
                // MessageBox.Show is static, so argument 0 is the text; the int that Shown returns
                // becomes the method's result.
                if ((string)member.DeclaringType.FullName == "System.Windows.MessageBox" && parameters.FirstOrDefault() == typeof(string))
                {
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Call, typeof(WpfTypesForMono).GetMethod(nameof(Shown)));
                    il.Emit(OpCodes.Ret);
                    continue;
                }
                // Every other body throws, so code fails when it calls into WPF, not when the
                // add-in's types are loaded.
                il.Emit(OpCodes.Ldstr, "WPF is not available under Mono");
                il.Emit(OpCodes.Newobj, typeof(NotSupportedException).GetConstructor(new[] { typeof(string) }));
                il.Emit(OpCodes.Throw);
            }
            // Types are created only after all their members exist, since a signature may name
            // another fake that is still open.
            foreach (var builder in builders)
                builder.CreateType();
        }

        /// <summary>
        /// MessageBox.Show(text, ...): the text is kept and the box answers None (MessageBoxResult 0), as if closed unanswered.
        /// </summary>
        public static int Shown(string text)
        {
            Messages.Add(text);
            return 0;
        }

        /// <summary>
        /// The runtime type of a type named in a member's signature; null when it cannot be given.
        /// </summary>
        private static Type Map(dynamic reference)
        {
            switch ((string)reference.GetType().Name)
            {
                // Arrays and by-ref types are built from their element type; a null element gives
                // null.
                case "ArrayType": return Map(reference.ElementType)?.MakeArrayType();
                case "ByReferenceType": return Map(reference.ElementType)?.MakeByRefType();
                case "GenericInstanceType":
                    Type definition = Map(reference.ElementType);
                    var arguments = ((IEnumerable<dynamic>)reference.GenericArguments).Select(argument => (Type)Map(argument)).ToArray();
                    // A generic instance needs its definition and every argument; one null among
                    // them gives null.
                    return definition == null || arguments.Contains(null) ? null : definition.MakeGenericType(arguments);
                case "TypeReference":
                case "TypeDefinition":
                    string fullName = reference.FullName;
                    // Fakes are checked first, so WPF names give the dynamic types rather than a
                    // runtime lookup.
                    if (fakes.TryGetValue(fullName, out var fake)) return fake;
                    // An AssemblyNameReference scope names the referenced assembly. Any other
                    // scope is the module itself, so its own assembly is used.
                    string scope = reference.Scope is null ? null : (string)(reference.Scope.GetType().Name == "AssemblyNameReference" ? reference.Scope.FullName : reference.Module.Assembly.FullName);
                    // Cecil writes nested types as Outer/Inner and reflection as Outer+Inner. With
                    // throwOnError false, an unknown type gives null.
                    return scope == null ? null : Type.GetType(fullName.Replace('/', '+') + ", " + scope, false);
                // Generic parameters, pointers and other Cecil kinds give null, which drops any
                // member that uses them.
                default: return null;
            }
        }
    }
}
