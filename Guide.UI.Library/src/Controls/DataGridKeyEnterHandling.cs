namespace Jaldanex.Guide.Ui.Controls
{
    /// <summary>
    /// What the Enter key does in a GuideDataGrid; set on the grid and, per column, on
    /// GuideDataGridColumn.KeyEnterHandling.
    /// </summary>
    public enum DataGridKeyEnterHandling
    {
        /// <summary>Commits the edit and moves to the next row (Shift: previous row).</summary>
        Default,

        /// <summary>Only for columns: use the grid's setting.</summary>
        Inherited,

        /// <summary>Commits the edit and stays on the current row.</summary>
        KeepSelection,

        /// <summary>Stays on the current row after an edit, moves on otherwise.</summary>
        KeepSelectionOnEdit,
    }
}
