/*
 * Holds a decoded descriptor as an ordered list of named values. GetItem returns the first value
 * whose name matches, or null when none does.
 */
using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Studio.Photoshop.Readers
{
    internal class Descriptor
    {
        public IList<DescriptorObjectValue> Items { get; }

        public Descriptor()
        {
            Items = new List<DescriptorObjectValue>();
        }

        public DescriptorObjectValue GetItem(string key)
        {
            return Items.FirstOrDefault(i => Equals(i.Name, key));
        }
    }
}
