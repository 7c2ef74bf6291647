/*
 * Internal contract that produces an AssemblyInfo for a given reflection Assembly.
 */
using System.Reflection;

namespace Jaldanex.Guide
{
    internal interface IAssemblyInfoProvider
    {
        AssemblyInfo GetAssemblyInfo(Assembly assembly);
    }
}
