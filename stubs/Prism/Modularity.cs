// Stand-in for Prism (Prism.Mef.Modularity): marks a module as a MEF export that a bootstrapper finds.
using System;
using System.ComponentModel.Composition;

namespace Prism.Mef.Modularity
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ModuleExportAttribute : ExportAttribute
    {
        /// <summary>The contract under which every module is exported.</summary>
        public const string ModuleContractName = "Prism.Module";

        public ModuleExportAttribute(Type moduleType) : base(ModuleContractName, typeof(object))
        {
        }
    }
}
