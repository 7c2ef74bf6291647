/*
 * Pairs a type with one of its script entry methods.
 */
using System;
using System.Reflection;

namespace Jaldanex.Guide.Monitor.Scripting
{
    public class ScriptMethod
    {
        public Type Class { get; set; }

        public MethodInfo Method { get; set; }
    }
}
