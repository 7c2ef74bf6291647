// Stand-in for the Studio editor (host program, not in this repository): the dockable parts (panels) of
// the Studio's workbench. The Studio composes every exported part factory and opens parts through it.
using System;
using Jaldanex.Guide.Studio.Workbench.ViewModels;

namespace Jaldanex.Guide.Studio.Workbench
{
    /// <summary>The id of an open part: its factory's id and the instance.</summary>
    public sealed class WorkbenchPartId : IEquatable<WorkbenchPartId>
    {
        public WorkbenchPartId(string factoryId, string instanceId)
        {
            FactoryId = factoryId;
            InstanceId = instanceId;
        }

        public string FactoryId { get; }

        public string InstanceId { get; }

        public static WorkbenchPartId CreateNew(string factoryId)
        {
            return new WorkbenchPartId(factoryId, Guid.NewGuid().ToString("N"));
        }

        public bool Equals(WorkbenchPartId other) => other != null && other.FactoryId == FactoryId && other.InstanceId == InstanceId;

        public override bool Equals(object obj) => Equals(obj as WorkbenchPartId);

        public override int GetHashCode() => (FactoryId + "/" + InstanceId).GetHashCode();

        public override string ToString() => FactoryId + "/" + InstanceId;
    }

    public interface IDockablePartFactory
    {
        string Id { get; }

        string Title { get; }

        DockablePartViewModelBase CreatePart(IWorkbenchViewModel workbench, WorkbenchPartId contentId);
    }

    public abstract class DockablePartFactoryBase : IDockablePartFactory
    {
        protected DockablePartFactoryBase(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public abstract string Title { get; }

        /// <summary>Creates the part as a child of the workbench.</summary>
        public DockablePartViewModelBase CreatePart(IWorkbenchViewModel workbench, WorkbenchPartId contentId)
        {
            DockablePartViewModelBase part = CreatePartImpl(workbench, contentId);
            part.Parent = workbench;
            return part;
        }

        protected abstract DockablePartViewModelBase CreatePartImpl(IWorkbenchViewModel workbench, WorkbenchPartId contentId);
    }
}
