/*
 * Exports tabular text data to an Excel workbook through COM, one worksheet per data set. The call
 * order is Open, then OpenSheet for each set followed by WriteRow for each row, then Close.
 * OpenSheet and Close both flush and tidy the previous sheet through _CloseSheet. Each cell string
 * is parsed by its column type using the given culture, turned into an Excel-ready value, and held
 * in a 100-row object array that is written to a worksheet range in one assignment when it fills.
 * Column formats and the bold title row are set when a sheet opens; widths, heights and page setup
 * are applied when it closes.
 */
using DataApp.Shared.Engine.ExchangeEdit.Helper;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Windows.COMWrapper.Excel;
using System;
using System.Globalization;
using System.Text;
using System.Threading;

namespace DataApp.Shared.Engine.ExchangeEdit.Target
{
    public class TargetExcelMulti
    {
        /// <summary>
        /// Number of rows held in _aobjData before they are written to the sheet in one range
        /// assignment. Report_Tidy also uses it as the starting column width and as the
        /// FitToPagesTall page count.
        /// </summary>
        public const int ROW_BUFFER_SIZE = 100;
        /// <summary>
        /// Length limit for a text cell in Format_MultiLine; a value of this length or longer is
        /// cut to this many characters and counted in CellTruncatedCount.
        /// </summary>
        public const int MAX_CELL_SIZE = 32767;

        /// <summary>
        /// Number of worksheets used so far; it is also the 1-based index of the current sheet.
        /// Close deletes every sheet beyond this count.
        /// </summary>
        private int _sheetCount;
        private int _cellTruncatedCount;

        private string _strHeaderFontName = "Calibri";
        private string _strBodyFontName = "Calibri";

        /// <summary>
        /// Buffered in place of any value that fails to parse to a non-null object, so the cell is
        /// written as empty text.
        /// </summary>
        private readonly string _strNullValue = string.Empty;
        /// <summary>
        /// Row that holds the column titles; data starts on the row below it, and that row is also
        /// where the panes are frozen.
        /// </summary>
        private readonly int _nTitleRow = 1;
       /// <summary>
       /// Culture used to parse cell strings and to read the currency symbol and fallback date
       /// patterns. It is separate from the thread culture that Open switches.
       /// </summary>
       readonly CultureInfo _cultureInfo;
        /// <summary>
        /// Thread culture saved by Open and restored by Close.
        /// </summary>
        private CultureInfo _ciPreserved;

        private Application _excelApp;
        private Workbook _wbBook;
        private Worksheet _wsReportSheet;
        private Range _rngReport;
        /// <summary>
        /// Next worksheet row to be written: the title row while titles are set up, then the first
        /// row after the last flushed block.
        /// </summary>
        private int _nExcelRow = 1;
        /// <summary>
        /// Row buffer, ROW_BUFFER_SIZE rows by schema column count, created per sheet in
        /// _OpenSheet; it is null between sheets.
        /// </summary>
        private object[,] _aobjData;
        /// <summary>
        /// Count of filled rows in _aobjData, which is also the index of the row that
        /// _WriteCellBuffer fills next.
        /// </summary>
        private int _nBufferRow;

        //--------------------------------
        public TargetExcelMulti(CultureInfo cultureInfo)
        {
            // A null culture falls back to the thread culture at construction time, before Open
            // replaces the thread culture with en-US.
            _cultureInfo = cultureInfo ?? CultureInfo.CurrentCulture;
        }
        //--------------------------------
        public string HeaderFontName
        {
            get { return _strHeaderFontName; }
            set { _strHeaderFontName = value; }
        }
        //--------------------------------
        public string BodyFontName
        {
            get { return _strBodyFontName; }
            set { _strBodyFontName = value; }
        }
        //--------------------------------
        public int CellTruncatedCount
        {
            get { return _cellTruncatedCount; }
        }
        //----------------------------------
        public void Open()
        {
            // Saves the caller's culture so that Close can restore it. Open and Close must
            // therefore be paired on the same thread.
            _ciPreserved = Thread.CurrentThread.CurrentCulture;
            // Excel COM calls made from here until Close run under a fixed en-US thread culture,
            // whatever culture the caller had.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            _excelApp = Instance.Create();
            // Excel stays hidden, with no screen redraws or alert dialogs, while the export runs;
            // Close turns all three back on.
            _excelApp.Visible = false;
            _excelApp.ScreenUpdating = false;
            _excelApp.DisplayAlerts = false;

            _wbBook = _excelApp.Workbooks.Add();
            // Counters restart for each workbook, so CellTruncatedCount reports only the current
            // export.
            _cellTruncatedCount = 0;
            _sheetCount = 0;
        }
        //----------------------------------
        public void OpenSheet(string sheetName,
                               IColumnCollection sourceSchema)
        {
            // Flushes and tidies any sheet that is already open before the next one starts, so the
            // caller never closes sheets itself.
            _CloseSheet();
            _OpenSheet(sheetName, sourceSchema);
        }
        //----------------------------------
        public void WriteRow(IColumnCollection sourceSchema,
                                Row dataRow)
        {
            int i;
            Column rcColumn;

            // Columns are written in schema order, so buffer column i maps to worksheet column i +
            // 1. The schema is expected to match the one passed to OpenSheet, whose count sized
            // the buffer.
            for (i = 0; i < sourceSchema.Count; i++)
            {
                rcColumn = sourceSchema[i];
                _WriteCellBuffer(i, rcColumn, dataRow[(IColumnEx)rcColumn]);
            }
            _nBufferRow++;
            // When the buffer holds ROW_BUFFER_SIZE rows it is flushed. For example, with titles
            // on row 1, the 100th WriteRow writes rows 2 to 101 and resets the count to zero.
            if (_nBufferRow >= ROW_BUFFER_SIZE)
            {
                _WriteBufferRow(_aobjData.GetLength(dimension: 1));
            }
        }
        //----------------------------------
        public void Close(bool bSuccessful)
        {
            // A Close without a successful Open does nothing.
            if (_excelApp == null)
            {
                return;
            }
            // Flushes the rows still in the buffer and tidies the last sheet before any sheet is
            // deleted.
            _CloseSheet();

            // Removes sheets from the end until only the used sheets remain, keeping at least one
            // because an Excel workbook cannot have zero worksheets.
            while (_wbBook.Worksheets.Count > Math.Max(_sheetCount, 1))
            {
                _wbBook.Worksheets[_wbBook.Worksheets.Count].Delete();
            }

            if (_wbBook != null)
            {
                _wbBook.Dispose();
                _wbBook = null;
            }

            // Restores the display settings that Open turned off and makes the application visible
            // before the wrapper objects are disposed.
            _excelApp.ScreenUpdating = true;
            _excelApp.Visible = true;
            _excelApp.DisplayAlerts = true;
            _excelApp.Dispose();
            _excelApp = null;

            // Restores the thread culture that Open saved.
            Thread.CurrentThread.CurrentCulture = _ciPreserved;
        }
        //--------------------------------
        private void _OpenSheet(string sheetName,
                                 IColumnCollection sourceSchema)
        {
            int i = 0;
            Column rcColumn;

            // Reuses the workbook's existing sheets in order and adds a sheet after the last one
            // only when the count runs short.
            _sheetCount++;
            if (_wbBook.Worksheets.Count < _sheetCount)
            {
                var wsSheet = _wbBook.Worksheets[_wbBook.Worksheets.Count];
                _wbBook.Worksheets.Add(Type.Missing, wsSheet,
                    1, XlSheetType.xlWorksheet);
            }
            _wsReportSheet = _wbBook.Worksheets[_sheetCount];
            // The name is cleaned by ExcelHelper and given a numeric suffix if another sheet
            // already uses it.
            _wsReportSheet.Name = GetWorksheetName(sheetName);

            // Sets the body font and alignment and freezes panes below the title row before any
            // values are written.
            Report_Prepare(_wsReportSheet, _nTitleRow);

            _rngReport = _wsReportSheet.Cells;
            // Titles go on _nTitleRow; the increment after the loop moves writing to the first
            // data row.
            _nExcelRow = _nTitleRow;
            // A fresh buffer for this sheet, with as many columns as the schema has.
            _aobjData = new object[ROW_BUFFER_SIZE,
                sourceSchema.Count];
            for (; i < sourceSchema.Count; i++)
            {
                rcColumn = sourceSchema[i];
                _WriteColumn(i, rcColumn);
            }
            _nExcelRow++;
        }
        //-------------------------------
        private void _CloseSheet()
        {
            // Writes any partly filled buffer before the sheet is released, so a final block of
            // fewer than 100 rows is not lost.
            if (_aobjData != null)
            {
                _WriteBufferRow(_aobjData.GetLength(dimension: 1));
            }
            if (_rngReport != null)
            {
                _rngReport.Dispose();
            }
            if (_wsReportSheet != null)
            {
                // The sheet is tidied with _nExcelRow, the row after the last data row, and with
                // the buffer width as the column count. Both are read here, before they are reset
                // at the end of this method.
                Report_Tidy(_wsReportSheet, _nTitleRow, _nExcelRow, _aobjData.GetLength(dimension: 1));
                // Activating each sheet as it closes leaves the last written sheet active in the
                // finished workbook.
                _wsReportSheet.Activate();
                _wsReportSheet.Dispose();
                _wsReportSheet = null;
            }
            // Resets the row state so that the next _OpenSheet starts from clean counters.
            _nExcelRow = 1;
            _aobjData = null;
            _nBufferRow = 0;
        }
        //-------------------------------
        private string GetWorksheetName(string nameBase)
        {
            int i;
            string result;
            bool foundMatch = false;
            int extraBit = 2;

            // Searches for a free name by scanning every sheet, including the one being renamed.
            // On each clash it tries a two-digit suffix starting at 02: if "Orders" is taken it
            // tries "Orders-02", then "Orders-03", and so on until no sheet matches.
            nameBase = ExcelHelper.CleanSheetName(nameBase);
            result = nameBase;
            do
            {
                if (foundMatch)
                {
                    result = $"{nameBase}-{extraBit:00}";
                    extraBit++;
                    foundMatch = false;
                }
                for (i = 1; i <= _wbBook.Worksheets.Count; i++)
                {
                    if (_wbBook.Worksheets[i].Name == result)
                    {
                        foundMatch = true;
                    }
                }
            } while (foundMatch);
            return result;
        }
        //-------------------------------
        private void _WriteColumn(int intColumn,
                                   Column colSource)
        {
            // Each column type gets its own number format and a title cell. Enum columns get the
            // plain text format, and any other type falls to the default case, which sets neither
            // a format nor a title.
            switch (colSource.ColumnType)
            {
                default:
                    {
                        break;
                    }
                case TextType.Enum:
                    {
                        Prepare_StringColumn(_wsReportSheet, colSource, _nTitleRow, intColumn + 1);
                        break;
                    }
                case TextType.Date:
                    {
                        Prepare_DateColumn(_wsReportSheet, colSource, _nTitleRow, intColumn + 1);
                        break;
                    }
                case TextType.Time:
                    {
                        Prepare_TimeColumn(_wsReportSheet, colSource, _nTitleRow, intColumn + 1);
                        break;
                    }
                case TextType.DateTime:
                    {
                        Prepare_DateTimeColumn(_wsReportSheet, colSource, _nTitleRow, intColumn + 1);
                        break;
                    }
                case TextType.Float:
                    {
                        Prepare_FloatColumn(_wsReportSheet, colSource, _nTitleRow, intColumn + 1);
                        break;
                    }
                case TextType.Number:
                    {
                        Prepare_NumberColumn(_wsReportSheet, colSource, _nTitleRow, intColumn + 1);
                        break;
                    }
                case TextType.Text:
                    {
                        Prepare_TextColumn(_wsReportSheet, colSource, _nTitleRow, intColumn + 1);
                        break;
                    }
            }
        }
        //--------------------------------
        private void _WriteCellBuffer(int intColumn,
                                       Column colSource,
                                       string strValue)
        {
            object objValue;

            // Parses the raw string for its column type with _cultureInfo. A null result, such as
            // an empty or unparseable value, becomes _strNullValue, and the type handling below is
            // skipped.
            colSource.ColumnType.TryParseValue(_cultureInfo, strValue, out objValue);
            if (objValue == null)
            {
                _aobjData[_nBufferRow, intColumn] = _strNullValue;
                return;
            }
            switch (colSource.ColumnType)
            {
                case TextType.Date:
                case TextType.DateTime:
                    {
                        // Dates outside the years 1900 to 9999 are replaced by an error text,
                        // which appears in the cell instead of the date.
                        if (!IsValid_Date((DateTime)objValue))
                        {
                            objValue = $"#Error: invalid Excel date '{objValue}'";
                        }
                        break;
                    }
                case TextType.Time:
                    {
                        // Keeps only the time of day, placed on DateTime.MinValue. For example,
                        // 2021 14:30 becomes 0001-01-01 14:30.
                        var dt0 = DateTime.MinValue;
                        objValue = dt0.Add(((DateTime)objValue).TimeOfDay);
                        break;
                    }
                case TextType.Text:
                case TextType.Enum:
                case TextType.Number:
                case TextType.Float:
                    {
                        break;
                    }
            }
            // Text values pass through Format_MultiLine for line-break, prefix and length
            // handling. All other types are buffered as the parsed (and possibly adjusted) object.
            switch (colSource.ColumnType)
            {
                case TextType.Text:
                    {
                        _aobjData[_nBufferRow, intColumn] = Format_MultiLine((string)objValue);
                        break;
                    }
                case TextType.Date:
                case TextType.Time:
                case TextType.DateTime:
                case TextType.Number:
                case TextType.Float:
                case TextType.Enum:
                    {
                        _aobjData[_nBufferRow, intColumn] = objValue;
                        break;
                    }
            }
        }
        //--------------------------------
        public void _WriteBufferRow(int nColumns)
        {
            Range rngRange = null;

            // An empty buffer writes nothing, so it is harmless to call this again after a flush.
            if (_nBufferRow <= 0)
            {
                return;
            }
            using (var col1 = _rngReport[_nExcelRow, 1])
            {
                // The target range is the filled rows by nColumns, anchored at column 1 of
                // _nExcelRow. The whole 100-row array is assigned to it, and Excel fills the range
                // from the top-left of the array, so stale rows below _nBufferRow are not written.
                rngRange = col1.Resize[_nBufferRow, nColumns];
                try
                {
                    rngRange.Value = _aobjData;
                }
                catch (Exception ex)
                {
                    // A failed write is only logged. The row counter below still advances, so the
                    // next block starts below the rows that failed.
                    AppLog.Output.WriteError("Writing rows", "Excel", ex);
                }
                finally
                {
                    rngRange.Dispose();
                }
            }
            // For example, with _nExcelRow at 2 and 37 buffered rows, the next block starts at row
            // 39.
            _nExcelRow += _nBufferRow;
            _nBufferRow = 0;
        }
        //--------------------------------
        private void Report_Prepare(Worksheet wsReportSheet,
                                     int nTitleRow)
        {
            // Applies the body font, size 10, top-left alignment and plain layout to every cell,
            // so column formats and titles set later override these only where needed.
            using (var rngGlobal = wsReportSheet.Cells)
            {
                rngGlobal.Font.Name = _strBodyFontName;
                rngGlobal.Font.Size = 10;
                rngGlobal.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                rngGlobal.VerticalAlignment = XlVAlign.xlVAlignTop;
                rngGlobal.WrapText = false;
                rngGlobal.Orientation = 0;
                rngGlobal.AddIndent = false;
                rngGlobal.IndentLevel = 0;
                rngGlobal.ShrinkToFit = false;
                rngGlobal.MergeCells = false;

                // Freeze panes applies at the active cell of the active window, so the sheet is
                // activated and the row below the title row selected first. This keeps the title
                // row in view while scrolling.
                wsReportSheet.Activate();
                wsReportSheet.Rows[nTitleRow + 1].Select();
                _excelApp.ActiveWindow.FreezePanes = true;
            }
        }
        //-------------------------------
        private void Report_Tidy(Worksheet wsReportSheet,
                                  int nTitleRow,
                                  int nRows,
                                  int nColumns)
        {
            Range rngTop = null;
            Range rngBlock = null;
            string appName = "Harbour Lane Software Export";

            using (var rngGlobal = wsReportSheet.Cells)
            {
                // Widths and heights are first set to fixed values and then auto-fitted to the
                // written content; row height 1 is the starting point for each row's fit.
                rngGlobal.ColumnWidth = ROW_BUFFER_SIZE;
                rngGlobal.EntireColumn.AutoFit();
                rngGlobal.RowHeight = 1;
                rngGlobal.EntireRow.AutoFit();
            }

            try
            {
                rngTop = wsReportSheet.Rows[nTitleRow];
                // The print area starts below the title row and spans nRows - 1 rows. For example,
                // with titles on row 1 and 100 data rows, nRows is 102 and the area covers rows 2
                // to 102.
                rngBlock = GetBlock(wsReportSheet, nTitleRow + 1, 1, nColumns, nRows - 1);

                using (var setup = wsReportSheet.PageSetup)
                {
                    // The title row repeats on each printed page.
                    setup.PrintTitleRows = rngTop.Address;
                    setup.PrintTitleColumns = string.Empty;
                    setup.PrintArea = rngBlock.Address;
                    // Excel header codes: &"font" selects the font, &P and &N give the page and
                    // page count, &16 sets the size and &D inserts the print date.
                    setup.LeftHeader = "&\"" + _strHeaderFontName + "\"Page &P of &N";
                    setup.CenterHeader = "&\"" + _strHeaderFontName + ",Bold\"&16" + appName;
                    setup.RightHeader = "&\"" + _strHeaderFontName + "\"&D";
                    setup.LeftFooter = string.Empty;
                    setup.CenterFooter = string.Empty;
                    setup.RightFooter = string.Empty;
                    setup.PrintHeadings = false;
                    setup.LeftMargin = _excelApp.CentimetersToPoints(2);
                    setup.RightMargin = _excelApp.CentimetersToPoints(2);
                    setup.TopMargin = _excelApp.CentimetersToPoints(2.5);
                    setup.BottomMargin = _excelApp.CentimetersToPoints(2);
                    setup.HeaderMargin = _excelApp.CentimetersToPoints(1.3);
                    setup.FooterMargin = _excelApp.CentimetersToPoints(1.3);
                    setup.PrintGridlines = true;
                    setup.PrintComments = XlPrintLocation.xlPrintNoComments;
                    setup.CenterHorizontally = true;
                    setup.CenterVertically = false;
                    setup.Orientation = XlPageOrientation.xlLandscape;
                    setup.Draft = false;
                    setup.FirstPageNumber = -4105;
                    setup.Order = XlOrder.xlOverThenDown;
                    setup.Zoom = false;
                    // Prints one page wide and up to ROW_BUFFER_SIZE pages tall, in landscape.
                    setup.FitToPagesWide = 1;
                    setup.FitToPagesTall = ROW_BUFFER_SIZE;
                }
            }
            catch (Exception ex)
            {
                // Any failure in page setup, including a null block from GetBlock, is logged and
                // leaves the rest of the sheet as written.
                AppLog.Output.WriteError("Sheet tidy", "Excel", ex);
            }
        }
        //-------------------------------
        private void Prepare_StringColumn(Worksheet wsTargetSheet,
                                           Column rcDetails,
                                           int nRow,
                                           int nColumn)
        {
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormatting(rngColumn, rcDetails);
                try
                {
                    // "@" is Excel's text format, so cells keep their values as written instead of
                    // being converted to numbers or dates.
                    rngColumn.NumberFormatLocal = "@";
                }
                catch (Exception ex)
                {
                    AppLog.Output.WriteError("Applying string format", "Excel", ex);
                }
            }
            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        //-------------------------------
        private void Prepare_TextColumn(Worksheet wsTargetSheet,
                                         Column rcDetails,
                                         int nRow,
                                         int nColumn)
        {
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormatting(rngColumn, rcDetails);
                try
                {
                    // Same text format as the string column, with the cells also aligned to the
                    // top.
                    rngColumn.NumberFormatLocal = "@";
                    rngColumn.VerticalAlignment = XlVAlign.xlVAlignTop;
                }
                catch (Exception ex)
                {
                    AppLog.Output.WriteError("Applying text format", "Excel", ex);
                }
            }
            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        //-------------------------------
        private void Prepare_DateColumn(Worksheet wsTargetSheet,
                                         Column rcDetails,
                                         int nRow,
                                         int nColumn)
        {
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormatting(rngColumn, rcDetails);
                try
                {
                    // The fixed .NET-style date pattern is converted into the format letters of
                    // the running Excel installation before it is assigned.
                    rngColumn.NumberFormatLocal = DateTime_TranslateFormatChars(wsTargetSheet.Application,
                                                                                 Date_CheckFormatString(rcDetails));
                }
                catch (Exception ex)
                {
                    AppLog.Output.WriteError("Applying date format", "Excel", ex);
                }
            }
            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        //-------------------------------
        private void Prepare_TimeColumn(Worksheet wsTargetSheet,
                                         Column rcDetails,
                                         int nRow,
                                         int nColumn)
        {
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormatting(rngColumn, rcDetails);
                try
                {
                    // The time pattern is converted into the format letters of the running Excel
                    // installation, as for date columns.
                    rngColumn.NumberFormatLocal = DateTime_TranslateFormatChars(wsTargetSheet.Application,
                                                                                 Time_CheckFormatString(rcDetails));
                }
                catch (Exception ex)
                {
                    AppLog.Output.WriteError("Applying time format", "Excel", ex);
                }
            }
            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        //-------------------------------
        private void Prepare_DateTimeColumn(Worksheet wsTargetSheet,
                                             Column rcDetails,
                                             int nRow,
                                             int nColumn)
        {
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormatting(rngColumn, rcDetails);
                try
                {
                    // The combined date and time pattern is converted into the format letters of
                    // the running Excel installation.
                    rngColumn.NumberFormatLocal = DateTime_TranslateFormatChars(wsTargetSheet.Application,
                                                                                 DateTime_CheckFormatString(rcDetails));
                }
                catch (Exception ex)
                {
                    AppLog.Output.WriteError("Applying date/time format", "Excel", ex);
                }
            }
            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        //-------------------------------
        private void Prepare_CurrencyColumn(Worksheet wsTargetSheet,
                                             Column rcDetails,
                                             int nRow,
                                             int nColumn)
        {
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormatting(rngColumn, rcDetails);
                try
                {
                    // Builds a four-part accounting format (positive; negative; zero shown as a
                    // dash; text) with the currency symbol of _cultureInfo put in place of each
                    // <sym>.
                    rngColumn.NumberFormatLocal = @"_-[$<sym>] * #,##0.00_-;-[$<sym>] * #,##0.00_-;_-[$<sym>] * ""-""??_-;_-@_-".Replace("<sym>", _cultureInfo.NumberFormat.CurrencySymbol);
                }
                catch (Exception ex)
                {
                    AppLog.Output.WriteError("Applying currency format", "Excel", ex);
                }
            }
            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        //-------------------------------
        private void Prepare_PercentColumn(Worksheet wsTargetSheet,
                                            Column rcDetails,
                                            int nRow,
                                            int nColumn)
        {
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormatting(rngColumn, rcDetails);
                try
                {
                    // Shows whole percentages, so a stored 0.25 displays as 25%.
                    rngColumn.NumberFormatLocal = "0%";
                }
                catch (Exception ex)
                {
                    AppLog.Output.WriteError("Applying percent format", "Excel", ex);
                }
            }
            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        //-------------------------------
        private void Prepare_NumberColumn(Worksheet wsTargetSheet,
                                           Column rcDetails,
                                           int nRow,
                                           int nColumn)
        {
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormatting(rngColumn, rcDetails);
                try
                {
                    // Shows whole numbers with no decimals or thousands separator.
                    rngColumn.NumberFormatLocal = @"0";
                }
                catch (Exception ex)
                {
                    AppLog.Output.WriteError("Applying number format", "Excel", ex);
                }
            }
            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        //-------------------------------
        private void Prepare_FloatColumn(Worksheet wsTargetSheet,
                                          Column rcDetails,
                                          int nRow,
                                          int nColumn)
        {
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                Column_ApplyFormatting(rngColumn, rcDetails);
                try
                {
                    // Always shows two decimal places, so 3.14159 displays as 3.14.
                    rngColumn.NumberFormatLocal = "0.00";
                }
                catch (Exception ex)
                {
                    AppLog.Output.WriteError("Applying float format", "Excel", ex);
                }
            }
            Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        //-------------------------------
        private void Column_ApplyFormatting(Range rngColumn,
                                             Column rcDetails)
        {
            // Every column is left aligned, since GetExcelAlignment ignores the column, and
            // wrapping is off, so long text stays on one line.
            rngColumn.HorizontalAlignment = GetExcelAlignment(rcDetails);
            rngColumn.WrapText = false;
        }
        //-------------------------------
        private void Column_ApplyTitle(Worksheet wsTargetSheet,
                                        Column rcDetails,
                                        int nRow,
                                        int nColumn)
        {
            using (var rngCell = wsTargetSheet.Cells[nRow, nColumn])
            {
                // The title cell holds the column name in bold. It is the only cell that wraps, so
                // a long name grows the title row when Report_Tidy auto-fits row heights.
                rngCell.Value = rcDetails.Name;
                rngCell.WrapText = true;
                rngCell.Font.Bold = true;
            }
        }
        //-------------------------------
        private Range GetBlock(Worksheet wsTargetSheet,
                                int nTop,
                                int nLeft,
                                int nWidth,
                                int nHeight)
        {
            Range result = null;
            Range rngCell = null;

            try
            {
                using (var rngGlobal = wsTargetSheet.Cells)
                {
                    // Builds an nHeight by nWidth range whose top-left cell is at nTop, nLeft. If
                    // any step throws, the exception is swallowed and null is returned. The caller
                    // receives the resized range and owns it.
                    rngCell = rngGlobal[nTop, nLeft];
                    result = rngCell.Resize[nHeight, nWidth];
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                rngCell?.Dispose();
            }
            return result;
        }
        //-------------------------------
        private XlHAlign GetExcelAlignment(Column rcDetails)
        {
            // Returns left alignment for every column; the column argument is not read.
            return XlHAlign.xlHAlignLeft;
        }
        //-------------------------------
        private string DateTime_TranslateFormatChars(Application appDest,
                                                      string strSource)
        {
            // Replaces each .NET pattern letter with the code that Excel's International setting
            // gives for that part, so the format works in Excel's own language. Minutes (m) and
            // months (M) stay distinct because the replacement is case-sensitive. For example, if
            // the hour code is h, "HH:mm:ss" starts as "hh:mm:ss".
            var sb = new StringBuilder(strSource);
            sb.Replace("H", appDest.International[XlApplicationInternational.xlHourCode].ToString());
            sb.Replace("m", appDest.International[XlApplicationInternational.xlMinuteCode].ToString());
            sb.Replace("s", appDest.International[XlApplicationInternational.xlSecondCode].ToString());
            sb.Replace("y", appDest.International[XlApplicationInternational.xlYearCode].ToString());
            sb.Replace("M", appDest.International[XlApplicationInternational.xlMonthCode].ToString());
            sb.Replace("d", appDest.International[XlApplicationInternational.xlDayCode].ToString());
            // "tt" is replaced before "t", so the two-letter marker becomes AM/PM rather than two
            // A/P markers.
            sb.Replace("tt", "AM/PM");
            sb.Replace("t", "A/P");
            return sb.ToString();
        }
        //-------------------------------
        private string Date_CheckFormatString(Column colSource)
        {
            // Starts from a fixed year-month-day pattern; the culture's short date pattern is used
            // only if that pattern has none of y, M or d.
            string result = "yyyy-MM-dd";
            if (result.IndexOfAny(new char[] { 'y', 'M', 'd' }) == -1)
            {
                result = _cultureInfo.DateTimeFormat.ShortDatePattern;
            }
            return result;
        }
        //-------------------------------
        private string Time_CheckFormatString(Column colSource)
        {
            // Starts from a fixed 24-hour pattern with seconds; the culture's short time pattern
            // is used only if that pattern has none of H, m or s.
            string result = "HH:mm:ss";
            if (result.IndexOfAny(new char[] { 'H', 'm', 's' }) == -1)
            {
                result = _cultureInfo.DateTimeFormat.ShortTimePattern;
            }
            return result;
        }
        //-------------------------------
        private string DateTime_CheckFormatString(Column colSource)
        {
            // Starts from a fixed date and time pattern; the culture's short date and short time
            // patterns joined by a space are used only if that pattern has none of the date or
            // time letters.
            string result = "yyyy-MM-dd HH:mm:ss";
            if (result.IndexOfAny(new char[] { 'H', 'm', 's', 'y', 'M', 'd' }) == -1)
            {
                result = _cultureInfo.DateTimeFormat.ShortDatePattern + " " + _cultureInfo.DateTimeFormat.ShortTimePattern;
            }
            return result;
        }
        //-------------------------------
        private bool IsValid_Date(DateTime dtTest)
        {
            // Accepts years 1900 to 9999 inclusive, the range of Excel's default date system;
            // dates outside it become error text in _WriteCellBuffer.
            return dtTest.Year >= 1900 && dtTest.Year <= 9999;
        }
        //-------------------------------
        private string Format_MultiLine(string strValue)
        {
            // Every line break the LineBreak expression matches becomes a single "\n". A value
            // starting with -, + or = gets a leading apostrophe so Excel keeps it as text rather
            // than reading it as a formula. Once "'" is added, the later checks no longer match,
            // so at most one apostrophe is added.
            string result = LineBreak.Expression.Replace(strValue, "\n"); ;
            if (result.StartsWith("-"))
            {
                result = "'" + result;
            }
            if (result.StartsWith("+"))
            {
                result = "'" + result;
            }
            if (result.StartsWith("="))
            {
                result = "'" + result;
            }
            // The length is checked after the apostrophe is added, and the test is >=. A value of
            // exactly MAX_CELL_SIZE characters is therefore also counted, though nothing is
            // removed from it.
            if (result.Length >= MAX_CELL_SIZE)
            {
                result = result.Substring(0, MAX_CELL_SIZE);
                _cellTruncatedCount++;
            }
            return result;
        }
    }
}
