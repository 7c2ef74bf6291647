namespace Jaldanex.Guide.Monitor.Model.Value
{
    /// <summary>
    /// A value that names a datapool item by its internal id.
    /// </summary>
    public sealed class ModelDatapoolId : ScalarModelValue<string>
    {
        public ModelDatapoolId(string value)
        {
            Value = value;
        }
    }
}
