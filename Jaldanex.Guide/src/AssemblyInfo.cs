using System;
using System.ComponentModel.Composition;
using System.Reflection;
namespace Jaldanex.Guide
{
    /// <summary>
    /// Represents information about an assembly.
    /// </summary>
    class AssemblyInfo
    {
        public AssemblyInfo(string productName, string copyright)
        {
            ProductName = productName;
            Copyright = copyright;
        }

        /// <summary>
        /// Gets the product name defined for the assembly.
        /// </summary>
        public string ProductName { get; }
        /// <summary>
        /// Gets the copyright notice defined for the assembly.
        /// </summary>
        public string Copyright { get; }
    }

    /// <summary>
    /// Provides an interface for retreiving information from an assembly.
    /// </summary>
    [Export(typeof(IAssemblyInfoProvider))]
    class AssemblyInfoProvider : IAssemblyInfoProvider
    {
        /// <summary>
        /// Gets information about an assembly.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <returns>Returns the information.</returns>
        public AssemblyInfo GetAssemblyInfo(Assembly assembly)
        {
            return new AssemblyInfo(
                GetAssemblyAttributeValue<AssemblyProductAttribute, string>(assembly, a => a.Product),
                GetAssemblyAttributeValue<AssemblyCopyrightAttribute, string>(assembly, a => a.Copyright));
        }

        /// <summary>
        /// Extracts an assembly attribute's value from an assembly.
        /// </summary>
        /// <typeparam name="TAttribute">The attribute type.</typeparam>
        /// <typeparam name="TResult">The result type.</typeparam>
        /// <param name="assembly">The assembly.</param>
        /// <param name="getValue">The getValue.</param>
        /// <returns>Returns an assembly attribute value, or the default value for <typeparamref name="TResult"/> if no corresponding attribute could be found in the assembly.</returns>
        private TResult GetAssemblyAttributeValue<TAttribute, TResult>(Assembly assembly, Func<TAttribute, TResult> getValue) where TAttribute : Attribute
        {
            var attribute = assembly.GetCustomAttribute<TAttribute>();
            if (attribute == null)
            {
                return default(TResult);
            }
            return getValue(attribute);
        }
    }
}
