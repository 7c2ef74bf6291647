/*
 * Lets the runtime find assemblies in a "lib" folder under the application base directory. Once
 * registered, each failed lookup is mapped to "<name>.dll" there and loaded; if no such file
 * exists, null is returned and resolution fails as usual.
 */
using System;
using System.IO;
using System.Reflection;

namespace Jaldanex.Guide.Monitor.Launcher
{
    public static class AssemblyResolver
    {
        private static readonly string PluginFolder =
            new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lib")).FullName;

        public static void Register()
        {
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssemblyHandler;
        }

        private static Assembly ResolveAssemblyHandler(object sender, ResolveEventArgs args)
        {
            var assemblyName = new AssemblyName(args.Name);
            var assembly = assemblyName.Name + ".dll";
            var assemblyPath = Path.Combine(PluginFolder, assembly);

            if (false == File.Exists(assemblyPath))
            {
                return null;
            }

            var result = Assembly.LoadFile(assemblyPath);

            return result;
        }
    }
}
