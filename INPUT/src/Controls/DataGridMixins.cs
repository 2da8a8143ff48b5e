/*
 * Extension helper that scrolls a data grid to a given row item, selects it, and switches the cell
 * in the given display column into edit mode.
 */
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace INPUT.Controls;

internal static class DataGridMixins
{
    /// <summary>
    /// Scrolls to a row and cell, then throws the cell into edit mode.
    /// </summary>
    /// <param name="dataGrid"></param>
    /// <param name="rowData"></param>
    /// <param name="columnDisplayIndex"></param>
    public static void EditCell(this DataGrid dataGrid, object rowData, int columnDisplayIndex = 0)
    {
        // The column index must be a valid display index, because ColumnFromDisplayIndex on the
        // next line throws for an out-of-range value.
        ArgumentNullException.ThrowIfNull(dataGrid, nameof(dataGrid));

        dataGrid.ScrollIntoView(rowData, dataGrid.ColumnFromDisplayIndex(columnDisplayIndex));
        dataGrid.SelectedItem = rowData;

        // The cell is searched for in the realized visual tree. If it is not found there, the item
        // stays selected but nothing is put into edit mode.
        DataGridCell? dataGridCell = dataGrid.FindChildren<DataGridCell>(true)
            .FirstOrDefault(x => x.DataContext == rowData && x.Column.DisplayIndex == columnDisplayIndex);

        if (dataGridCell is not null)
        {
            DataGridRow? dataGridRow = dataGridCell.TryFindParent<DataGridRow>();

            if (dataGridRow is not null)
            {
                dataGridRow.IsSelected = true;
            }

            // Setting IsEditing after the row is selected opens the cell's editing template.
            dataGridCell.IsEditing = true;
        }
    }
}
