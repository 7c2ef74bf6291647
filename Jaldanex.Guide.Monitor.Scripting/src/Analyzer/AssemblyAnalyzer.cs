/*
 * Scans a loaded assembly for script entry points, pairing each qualifying method with the type it
 * was found on as a ScriptMethod. A method qualifies if it is public, takes exactly one
 * IMonitorContext parameter and returns Task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Jaldanex.Guide.Monitor.Scripting.MonitorContext;

namespace Jaldanex.Guide.Monitor.Scripting.Analyzer
{
    internal class AssemblyAnalyzer
    {
        private readonly Assembly _assembly;

        public AssemblyAnalyzer ( Assembly assembly )
        {
            _assembly = assembly;
        }

        public IEnumerable<ScriptMethod> GetScriptMethods ()
        {
            var scriptMethods = new List<ScriptMethod> ();         

            foreach ( var type in GetTypes() )
            {           
                var methods = GetFilteredScriptMethods ( type );
                // Each ScriptMethod records the type being scanned, so an inherited public
                // instance method appears once under every type that inherits it.
                scriptMethods.AddRange ( methods.Select ( method => new ScriptMethod{ Class = type, Method = method } ).ToList() );
            }
            return scriptMethods;
        }

        private static IEnumerable<MethodInfo> GetFilteredScriptMethods ( Type type )
        {
            return
                type.GetMethods ()
                    .Where ( method => method.GetParameters ().Length == 1 )
                    .Where ( method =>
                    {
                        var firstParam = method.GetParameters ().ElementAtOrDefault ( 0 );
                        return firstParam != null && firstParam.ParameterType == typeof ( IMonitorContext );
                    } )
                    .Where ( method => method.ReturnType == typeof ( System.Threading.Tasks.Task ) )
                    .ToList ();
        }

        private IEnumerable<Type> GetTypes ()
        {
            if ( _assembly == null ) return null;
            return _assembly.GetTypes ().ToList ();
        }
    }
}
