using System;
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.ObjectDatabase;

namespace Jaldanex.Guide.Studio.Migration.From674.ConvertScriptTrigger
{
    /// <summary>
    /// Bundles informations from working model properties like name and id needed for migration.
    /// </summary>
    internal class PropertyData
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Holds informations about widgets, features, etc. needed for migration.
    /// </summary>
    internal class PropertyContainerData
    {
        public PropertyContainerData Parent { get; set; }
        public ObjectId Id { get; set; }
        public string Name { get; set; }
        public PropertyContainerType Type { get; set; }
        public IList<PropertyData> Properties { get; }

        public PropertyContainerData()
        {
            Properties = new List<PropertyData>();
        }

        public PropertyData GetPropertyById(int propertyId)
        {
            return Properties.FirstOrDefault(p => object.Equals(p.Id, propertyId));
        }
    }

    /// <summary>
    /// Groups the source view, the target view and the animation of a view transition animation.
    /// </summary>
    internal class SceneData : PropertyContainerData
    {
        private readonly IList<PropertyContainerData> _children;
        private readonly IDictionary<PropertyContainerData, string> _originalNames;

        public SceneData() : base()
        {
            _children = new List<PropertyContainerData>();
            _originalNames = new Dictionary<PropertyContainerData, string>();
        }

        /// <summary>
        /// Configure the scene to reflect the relationship between the transition animation config,
        /// source and target view
        /// </summary>
        /// <param name="source">Source view</param>
        /// <param name="target">Destination view</param>
        /// <param name="animation">Animation config for a view transition_animation_configuration</param>
        public void Configure(PropertyContainerData source, PropertyContainerData target, PropertyContainerData animation)
        {
            AddChild(source, "Source");
            AddChild(target, "Destination");
            AddChild(animation, animation.Name);
        }

        private void AddChild(PropertyContainerData child, string name)
        {
            if (child == null) // source or target are not saved to vta
            {
                return;
            }
            _children.Add(child);
            child.Parent = this;
            _originalNames[child] = child.Name;
            child.Name = name;
        }

        public void CleanUp()
        {
            foreach (var child in _children)
            {
                child.Parent = null;
                if (_originalNames.TryGetValue(child, out var originalName))
                {
                    child.Name = originalName;
                }
            }

            _children.Clear();
            _originalNames.Clear();
        }
    }

    internal class VtaData
    {
        public PropertyContainerData Animation { get; set; }
        public ObjectId Source { get; set; }
        public ObjectId Target { get; set; }
        public PropertyContainerData SourceData { get; set; }
        public PropertyContainerData TargetData { get; set; }
    }
}
