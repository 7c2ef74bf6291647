using System.Collections.Generic;
using System.Linq;

namespace Jaldanex.Guide.Monitor.Model.Value
{
    /// <summary>
    /// Represents a list of Model values.
    /// </summary>
    public class ModelValueList : ModelValue
    {
        #region Fields

        private List<ModelValue> _values;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the collection of values.
        /// </summary>
        public IEnumerable<ModelValue> Values
        {
            get { return _values; }
            private set { _values = value.ToList(); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs an empty list of Model Values.
        /// </summary>
        public ModelValueList()
        {
            Values = Enumerable.Empty<ModelValue>().ToList();
        }

        /// <summary>
        /// Constructs a list of Model values.
        /// </summary>
        /// <param name="values">Values to be contained in the list.</param>
        public ModelValueList(IEnumerable<ModelValue> values)
        {
            Values = values;
        }
        #endregion
    }
}
