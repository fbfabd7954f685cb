/*
 * Supplies sample data and built-in merge templates for the template engine. CreateDataTable
 * builds a six-column stage table with one key column and twenty rows of generated values stored
 * as text. The two template methods return the text a Presenter is merged into. One is a plain
 * list of names and values; the other is a SQL script that loads the rows into a table variable
 * and merges them into {TableSchema}.{TableName}. Both templates separate items with the test
 * Index < Count, which relies on the one-based column Index to leave the last item without a
 * separator.
 */
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System;
using System.Linq;

namespace DataApp.Shared.Engine.Scripting.Template
{
    public static class TemplateMacro
    {
        public static StageTable CreateDataTable()
        {
            // Data.
            StageTable table = new StageTable();
            {
                // Col_ID is the only key, so KeyColumns yields it alone and DataColumns yields the
                // other five columns.
                table.Columns.Add("Col_ID", StorageType.Guid).Key = true;
                table.Columns.Add("Col_Text", StorageType.String);
                table.Columns.Add("Col_Date", StorageType.DateTime);
                table.Columns.Add("Col_Time", StorageType.TimeSpan);
                table.Columns.Add("Col_Integer", StorageType.Int32);

                var colDec = table.Columns.Add("Col_Decimal", StorageType.Decimal);
                // Size 14 and scale 6 are set on the decimal column only.
                colDec.DataSize = 14;
                colDec.DataScale = 6;

                const int COUNT_ROWS = 20;

                for (int i = 0; i < COUNT_ROWS; i++)
                {
                    var dataRow = table.CreateRow();
                    table.Rows.Add(dataRow);

                    foreach (DataColumn datCol in table.Columns)
                    {
                        object objValue;

                        // Traced at i = 2: Decimal gives 200 + 1/3, about 200.333; Int32 gives 200
                        // + 3 = 203; TimeSpan gives 2 minutes plus 3 seconds, 00:02:03; DateTime
                        // gives the date part of three days from now.
                        switch (datCol.DataType)
                        {
                            case StorageType.DateTime:
                                objValue = DateTime.Now.Add(TimeSpan.FromDays(i + 1)).Date;
                                break;

                            case StorageType.Decimal:
                                objValue = (decimal)(i * 100) + 1.0m / (i + 1);
                                break;

                            case StorageType.Int32:
                                objValue = i * 100 + (i + 1);
                                break;

                            case StorageType.Guid:
                                objValue = Guid.NewGuid();
                                break;

                            case StorageType.TimeSpan:
                                objValue = TimeSpan.FromMinutes(i) + TimeSpan.FromSeconds(i + 1);
                                break;

                            case StorageType.String:
                            default:
                                // The row counter i and the column's Ordinal fill the two
                                // placeholders, as in Row2, Col followed by that ordinal.
                                objValue = string.Format("Row{0}, Col{1}", i, datCol.Ordinal);
                                break;
                        }

                        // Every value is stored as its ToString text under the current culture,
                        // because rows hold strings; DialectJSON parses such text back by column
                        // type.
                        dataRow[datCol] = objValue.ToString();
                    }
                }
            }

            return table;
        }

        public static string GetDefaultMergeTemplate()
        {
            // The first line lists the column names. The Repeat block then emits one line of
            // formatted cells per row, with commas between cells.
            string strTemplate = string.Empty +
                "{BeginLoop:Columns}{Column.Name}{If: Column.Index < Columns.Count}, {EndIf}{EndLoop}" + "\r\n" +
                "{Repeat:Rows}" + "\r\n" +
                "{BeginLoop:Columns}{Row[Column]}{If: Column.Index < Columns.Count}, {EndIf}{EndLoop}" + "\r\n" +
                "{EndRepeat}";

            return strTemplate;
        }

        public static string GetSQLMergeTemplate()
        {
            // The script declares a table variable with one typed column per source column and
            // inserts each row into it. It then merges that variable into the target: rows matched
            // on KeyColumns get their DataColumns updated, unmatched source rows are inserted with
            // all columns, and target rows missing from the source are deleted. IDENTITY_INSERT is
            // switched on around the merge so that source key values can be written into an
            // identity column.
            string strTemplate = string.Empty +
            "DECLARE @loadTable TABLE" + "\r\n" +
            "(" + "\r\n" +
            "{BeginLoop:Columns}" + "\r\n" +
            "\t{Column.Name}\t{Column.TypeName}{If: Column.Index < Columns.Count},{EndIf}" + "\r\n" +
            "{EndLoop}" + "\r\n" +
            ");" + "\r\n" + "\r\n" +
            "{Repeat:Rows}" + "\r\n" +
            "INSERT INTO @loadTable" + "\r\n" +
            "(" + "\r\n" +
            "\t{BeginLoop:Columns}{Column.Name}{If: Column.Index < Columns.Count}, {EndIf}{EndLoop}" + "\r\n" +
            ")" + "\r\n" +
            "VALUES" + "\r\n" +
            "(" + "\r\n" +
            "\t{BeginLoop:Columns}{Row[Column]}{If: Column.Index < Columns.Count}, {EndIf}{EndLoop}" + "\r\n" +
            ");" + "\r\n" +
            "{EndRepeat}" + "\r\n" + "\r\n" +
            "SET IDENTITY_INSERT {TableSchema}.{TableName} ON;" + "\r\n" + "\r\n" +
            "MERGE {TableSchema}.{TableName} target USING @loadTable source" + "\r\n" +
            "\tON ({BeginLoop:KeyColumns}source.{KeyColumn.Name} = target.{KeyColumn.Name}{If: KeyColumn.Index < KeyColumns.Count} AND {EndIf}{EndLoop})" + "\r\n" +
            "WHEN MATCHED" + "\r\n" +
            "\tTHEN UPDATE SET" + "\r\n" +
            "\t{BeginLoop:DataColumns}" + "\r\n" +
            "\t\ttarget.{DataColumn.Name} = source.{DataColumn.Name}{If: DataColumn.Index < DataColumns.Count},{EndIf}" + "\r\n" +
            "\t{EndLoop}" + "\r\n" +
            "WHEN NOT MATCHED BY TARGET " + "\r\n" +
            "\tTHEN INSERT" + "\r\n" +
            "\t(" + "\r\n" +
            "\t{BeginLoop:Columns}" + "\r\n" +
            "\t\t{Column.Name}{If: Column.Index < Columns.Count},{EndIf}" + "\r\n" +
            "\t{EndLoop}" + "\r\n" +
            "\t)" + "\r\n" +
            "\tVALUES" + "\r\n" +
            "\t(" + "\r\n" +
            "\t{BeginLoop:Columns}" + "\r\n" +
            "\t\tsource.{Column.Name}{If: Column.Index < Columns.Count},{EndIf}" + "\r\n" +
            "\t{EndLoop}" + "\r\n" +
            "\t)" + "\r\n" +
            "WHEN NOT MATCHED BY SOURCE " + "\r\n" +
            "\tTHEN DELETE;" + "\r\n" + "\r\n" +
            "SET IDENTITY_INSERT {TableSchema}.{TableName} OFF;" + "\r\n";

            return strTemplate;
        }
    }
}
