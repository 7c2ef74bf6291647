namespace Jaldanex.Guide.Monitor.Properties {
    /// <summary>
    /// Strings of the connection assembly, from Resources.resx.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new global::System.Resources.ResourceManager("Jaldanex.Guide.Monitor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture { get; set; }
        
        internal static string NotSupported_DeserializationIdMessage => ResourceManager.GetString("NotSupported_DeserializationIdMessage", Culture);
        
        internal static string NotSupported_SerializationTypeMessage => ResourceManager.GetString("NotSupported_SerializationTypeMessage", Culture);
        
        internal static string ResponseTimeout_Message => ResourceManager.GetString("ResponseTimeout_Message", Culture);
    }
}
