/*
 * Records a call to a method, given as a reflection MethodBase, together with its argument values.
 */
using System.Reflection;

namespace Jaldanex.Guide.Utilities.Tracing
{
    internal interface ICallTracer
    {
        void TraceCall(MethodBase method, object[] args);
    }
}
