/*
 * Loads the animated busy cursor once from a resource embedded in this assembly and exposes it as
 * a shared static.
 */
using System.Windows.Input;

namespace Jaldanex.Guide.Ui.Cursors
{
    /// <summary>
    /// Cursors used in GUIDE
    /// </summary>
    public static class GuideCursors
    {
        #region Public cursors
        /// <summary>
        /// Provides a busy cursor
        /// </summary>
        public static readonly Cursor Busy = LoadCursor("busy_cursor.ani");
        #endregion

        #region Helpers
        private static Cursor LoadCursor(string cursorFileName)
        {
            var curType = typeof(GuideCursors);
            // This overload prefixes the file name with the namespace of GuideCursors, so the
            // resource must be embedded under that namespace.
            using (var stream = curType.Assembly.GetManifestResourceStream(curType, cursorFileName))
            {
                return new Cursor(stream);
            }
        }
        #endregion
    }
}
