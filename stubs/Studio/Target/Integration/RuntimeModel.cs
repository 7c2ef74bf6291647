// Stand-in for the Studio editor (host program, not in this repository): the target runtime model of a
// project and its extensions (renderer, scene factory), each made by an exported factory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Studio.Target.Integration
{
    public interface IRuntimeModel
    {
        RuntimeModelConfiguration Configuration { get; }

        /// <summary>The extension made by the factory whose ExtensionType is T, or null.</summary>
        T GetExtension<T>() where T : class;
    }

    public interface IModelExtension : IDisposable
    {
        void Init();
    }

    public interface IModelExtensionFactory<in TContainer>
    {
        Type ExtensionType { get; }

        IModelExtension Create(IRuntimeModel model, TContainer container);
    }

    public abstract class AbstractModelExtension : IModelExtension
    {
        protected AbstractModelExtension(IRuntimeModel model)
        {
            Model = model;
        }

        protected IRuntimeModel Model { get; }

        public virtual void Init()
        {
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>What the runtime is booted with: the exported model and scene and the ids of the first views.</summary>
    public class RuntimeModelConfiguration
    {
        public byte[] ModelDescription { get; set; } = new byte[0];
        public byte[] SceneDescription { get; set; } = new byte[0];
        public int FirstViewId { get; set; }
        public int SecondViewId { get; set; }
        public int NextViewId { get; set; }
        public int GotoFirstEventId { get; set; }
        public int GotoSecondEventId { get; set; }
    }

    /// <summary>Creates one extension per factory and initializes them.</summary>
    public class RuntimeModel<TContainer> : IRuntimeModel, IDisposable
    {
        private readonly Dictionary<Type, IModelExtension> _extensions = new Dictionary<Type, IModelExtension>();

        public RuntimeModel(IEnumerable<IModelExtensionFactory<TContainer>> factories, TContainer container,
            RuntimeModelConfiguration configuration)
        {
            Configuration = configuration;
            foreach (var factory in factories)
            {
                _extensions[factory.ExtensionType] = factory.Create(this, container);
            }

            foreach (var extension in _extensions.Values.ToList())
            {
                extension.Init();
            }
        }

        public RuntimeModelConfiguration Configuration { get; }

        public T GetExtension<T>() where T : class
        {
            return _extensions.TryGetValue(typeof(T), out var extension) ? extension as T : null;
        }

        public void Dispose()
        {
            foreach (var extension in _extensions.Values)
            {
                extension.Dispose();
            }
        }
    }
}
