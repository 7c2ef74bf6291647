/*
 * Pairs a discovered method with its declaring type. The executor instantiates that type before
 * invoking the method.
 */
using System;
using System.Reflection;

namespace Jaldanex.Guide.Monitor.Scripting.Model
{
    public class ScriptMethod
    {
        public Type Class { get; }
        public MethodInfo Method { get; }

        public ScriptMethod(MethodInfo method)
        {
            Method = method;
            // A null method throws a NullReferenceException here.
            Class = method.DeclaringType;
        }
    }
}
