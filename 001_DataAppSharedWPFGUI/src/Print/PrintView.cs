/*
 * Prints a data view as a table: once the user confirms the print dialog, it builds a FlowDocument
 * sized to the printer's printable area, with the title above a table of one bold header row of
 * column names and one row per view row, and sends its paginator to the chosen printer. A
 * cancelled dialog builds and prints nothing.
 */
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace DataApp.Shared.WPFGUI.Print
{
    public class PrintView
    {
        public void printDG(View dataView, string title)
        {
            PrintDialog pd = new PrintDialog();
            // GetValueOrDefault treats a null dialog result like cancel, so only an explicit OK
            // prints.
            if (pd.ShowDialog().GetValueOrDefault())
            {
                FlowDocument doc = new FlowDocument();

                Paragraph pTitle = new Paragraph(new Run(title));
                pTitle.FontSize = 18;
                doc.Blocks.Add(pTitle);

                System.Windows.Documents.Table table = new System.Windows.Documents.Table();
                TableRowGroup rowGroup = new TableRowGroup();
                TableRow row = new TableRow();

                // Page size comes from the selected printer, so pages split to fit its printable
                // area.
                doc.PageWidth = pd.PrintableAreaWidth;
                doc.PageHeight = pd.PrintableAreaHeight;
                
                doc.BringIntoView();
                doc.TextAlignment = System.Windows.TextAlignment.Center;

                // A fixed column width replaces FlowDocument's automatic width, which can lay a
                // printed page out as several narrow columns.
                doc.ColumnWidth = 500;

                table.CellSpacing = 0;

                // Add the header row.
                for (int i = 0; i < dataView.Columns.Count; i++)
                {
                    Column column = dataView.Columns[i];
                    row.Cells.Add(new TableCell(new Paragraph(new Run(column.Name))));
                    row.Cells[i].ColumnSpan = 4;
                    row.Cells[i].Padding = new Thickness(4);
                    row.Cells[i].BorderBrush = Brushes.Black;                    
                    row.Cells[i].FontWeight = FontWeights.Bold;
                    row.Cells[i].Background = Brushes.DarkGray;
                    row.Cells[i].Foreground = Brushes.White;
                    row.Cells[i].BorderThickness = new Thickness(1, 1, 1, 1);
                }

                rowGroup.Rows.Add(row);
                table.RowGroups.Add(rowGroup);

                // Add the data rows.
                for (int i = 0; i < dataView.Rows.Count; i++)
                {
                    
                    Row itemRow = dataView.Rows[i];
                    // The table draws only top and left borders while each data cell draws right
                    // and bottom, so together they give single grid lines.
                    table.BorderBrush = Brushes.Gray;
                    table.BorderThickness = new Thickness(1,1,0,0);
                    
                    table.FontSize = 13;
                
                    // Each data row gets its own TableRowGroup, appended after the header group.
                    rowGroup = new TableRowGroup();
                    row = new TableRow();

                    for (int j = 0; j < dataView.Columns.Count; j++)
                    {
                        Column column = dataView.Columns[j];
                        // Cell text is the row's value read through the IColumnEx indexer, in the
                        // view's column order.
                        row.Cells.Add(new TableCell(new Paragraph(new Run(itemRow[(IColumnEx)column]))));
                        row.Cells[j].ColumnSpan = 4;
                        row.Cells[j].Padding = new Thickness(4);
                        row.Cells[j].BorderBrush = Brushes.DarkGray;
                        row.Cells[j].BorderThickness = new Thickness(0,0,1,1);
                    }

                    rowGroup.Rows.Add(row);
                    table.RowGroups.Add(rowGroup);
                }

                // Add the table to the document.
                doc.Blocks.Add(table);

                // Send the document to the printer.
                pd.PrintDocument(((IDocumentPaginatorSource)doc).DocumentPaginator, "");
            }
        }
    }
}
