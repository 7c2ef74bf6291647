// Stand-in for the Studio editor (host program, not in this repository): the project, its context and
// the lists it holds.
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Datapool;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.ObjectDatabase;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements
{
    public interface IModelList<T>
    {
        IList<T> Items { get; }
    }

    public interface IProject : IModelElement
    {
        IModelList<ILanguage> Languages { get; }

        ILanguage GetDefaultLanguage();

        IEnumerable<IDpItem> GetAllDpItems();

        IEnumerable<IDpItem> GetAllVariantDpItems<T>();

        IEnumerable<T> Collect<T>();

        /// <summary>The namespace that holds all others.</summary>
        INamespace RootNamespace { get; }

        IModelList<IEventGroup> EventGroups { get; }
    }

    public interface IProjectContext
    {
        string Name { get; }

        IProject Project { get; }

        ITypeManager TypeManager { get; }

        /// <summary>The project's folder.</summary>
        string Location { get; }

        IUpdatingObjectDatabaseView DatabaseView { get; }

        /// <summary>The target runtime that renders the project's scenes.</summary>
        Target.Integration.IRuntimeModel RuntimeModel { get; }
    }

    /// <summary>A project in memory: its children are its languages and root namespace; its views are root widgets.</summary>
    public class Project : ModelElement, IProject, IModelList<ILanguage>
    {
        private readonly ModelList<IEventGroup> _eventGroups;

        public Project(ObjectId id, string name) : base(id, name, "project")
        {
            RootNamespace = Add(new Namespace(new ObjectId(), name));
            _eventGroups = CreateList<IEventGroup>();
        }

        public INamespace RootNamespace { get; }

        public IModelList<IEventGroup> EventGroups => _eventGroups;

        public IList<Widget.IWidget> Views { get; } = new ModelList<Widget.IWidget>();

        public IModelList<ILanguage> Languages => this;

        IList<ILanguage> IModelList<ILanguage>.Items => Children.OfType<ILanguage>().ToList();

        /// <summary>The first language is the default one.</summary>
        public ILanguage GetDefaultLanguage()
        {
            return Languages.Items.First();
        }

        public IEnumerable<IDpItem> GetAllDpItems()
        {
            return Collect<IDpItem>();
        }

        public IEnumerable<IDpItem> GetAllVariantDpItems<T>()
        {
            return GetAllDpItems().Where(item => item.GetVariantValues<T>() != null);
        }

        public IEnumerable<T> Collect<T>()
        {
            return Actions.Search.SearchService.Walk(this).Skip(1).OfType<T>();
        }
    }

    public class ProjectContext : IProjectContext
    {
        public ProjectContext(Project project, ITypeManager typeManager)
        {
            Project = project;
            Name = project.Name;
            TypeManager = typeManager;
        }

        public string Name { get; }

        public IProject Project { get; }

        public ITypeManager TypeManager { get; }

        public string Location { get; set; }

        /// <summary>A view on an empty in-memory database unless the host sets another.</summary>
        public IUpdatingObjectDatabaseView DatabaseView { get; set; } = CreateDatabaseView();

        private static IUpdatingObjectDatabaseView CreateDatabaseView()
        {
            var factory = new ObjectDatabaseFactory();
            return factory.CreateUpdatingView(factory.CreateController(factory.CreateDatabase()));
        }

        public Target.Integration.IRuntimeModel RuntimeModel { get; set; }
    }
}
