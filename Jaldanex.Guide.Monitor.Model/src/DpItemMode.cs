namespace Jaldanex.Guide.Monitor.Model
{
    /// <summary>
    /// Where the value of a datapool item comes from, as numbered by the configuration file's item mode.
    /// </summary>
    public enum DpItemMode
    {
        Normal,
        LanguageSupport,
        SkinImport
    }
}
