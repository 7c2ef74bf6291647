/*
 * Finds the runnable entry points in a compiled script assembly and wraps each as a ScriptMethod.
 * A method qualifies only if it takes exactly one IMonitorContext parameter and returns Task. The
 * constructor takes the Assembly out of the ScriptAssembly, and GetScriptMethods checks every type
 * in it against that filter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Jaldanex.Guide.Monitor.Scripting.Model;

namespace Jaldanex.Guide.Monitor.Scripting.Analyzer
{
    internal class AssemblyContentAnalyzer
    {
        private readonly Assembly _assembly;

        public AssemblyContentAnalyzer(ScriptAssembly scriptAssembly)
        {
            // A null scriptAssembly or Assembly leaves this null. GetTypes then returns null, and
            // GetScriptMethods returns an empty list.
            _assembly = scriptAssembly?.Assembly;
        }

        public IEnumerable<ScriptMethod> GetScriptMethods()
        {
            var retVal = new List<ScriptMethod>();

            var types = GetTypes();
            if (types != null)
            {
                foreach (var type in types)
                {
                    var methods = GetFilteredScriptMethods(type);
                    retVal.AddRange(methods.Select(method =>
                    {
                        return new ScriptMethod(method);
                    }).ToList());
                }
            }

            return retVal;
        }

        private static IEnumerable<MethodInfo> GetFilteredScriptMethods(System.Type type)
        {
            // GetMethods() without binding flags returns public instance and static methods,
            // inherited ones included. The return type must equal Task exactly, so a method
            // returning Task<T> is rejected.
            return type.GetMethods()
                .Where(method => method.GetParameters().Length == 1)
                .Where(method => method.GetParameters().ElementAtOrDefault(0)?.ParameterType == typeof(MonitorContext.IMonitorContext))
                .Where(method => method.ReturnType == typeof(System.Threading.Tasks.Task))
                .ToList();
        }

        private IEnumerable<System.Type> GetTypes()
        {
            return _assembly?.GetTypes().ToList();
        }
    }
}
