/*
 * Event data that carries the ModelValue for a datapool value change, set once by the constructor.
 */
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Service.Datapool
{
    public class DatapoolValueChangedEventArgs
    {
        public ModelValue ModelValue { get; private set; }

        public DatapoolValueChangedEventArgs(ModelValue modelValue)
        {
            ModelValue = modelValue;
        }
    }
}
