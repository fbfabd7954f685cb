using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Text;

using WelmeLio.Core.Architecture.Authentication;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Architecture.Setting;
using WelmeLio.Core.Architecture.Utility;
using WelmeLio.Core.Numeric;
using WelmeLio.Core.Text;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Snippet;
using WelmeLio.Core.TextTable.Storage.DelimitedText;
using WelmeLio.Core.TextTable.Storage.QueryBase.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.Text.Serialisation.Base;
using WelmeLio.Core.Text.Serialisation.Collections;
using WelmeLio.Core.Text.Serialisation.WSV;
using WelmeLio.Windows.COMWrapper.Excel;

using DataApp.Shared.Engine.ExchangeEdit.Shared;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Architecture.Data.Sess;
using WelmeLio.Core.Text.Serialisation.Text;
using WelmeLio.Core.Text.Serialisation.Text.Row;
using WelmeLio.Core.TextTable.Storage.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Data;

namespace DataApp.Shared.Engine.ExchangeEdit.Target
{
    public class TargetExcel : TargetBase
    {
        #region READY ENGINE IMPLEMENTATION

        /// <summary>
        /// Counts Text values cut to MAX_CELL_SIZE. It is reset in Open, so it reflects only the
        /// latest export.
        /// </summary>
        private int _cellTruncatedCount = 0;
        private readonly CultureInfo _cultureInfo;
        private CultureInfo _ciPreserved;

        private Application _excelApp = null;
        private Workbook _wbBook = null;
        private Worksheet _wsReportSheet = null;
        private Range _rngReport = null;
        private object[,] _aobjData = null;
        private int _nBufferRow = 0;

        /// <summary>
        /// The number of rows held before one block write to the sheet. Larger values mean fewer
        /// COM calls but more memory per flush.
        /// </summary>
        public const int ROW_BUFFER_SIZE = 100;
        /// <summary>
        /// Excel's maximum number of characters in one cell.
        /// </summary>
        public const int MAX_CELL_SIZE = 32767;

        /// <summary> Default font set for header. </summary>
        private string _strHeaderFontName = "Calibri";

        /// <summary> Default font set for body. </summary>
        private string _strBodyFontName = "Calibri";

        /// <summary> Empty string value. </summary>
        private readonly string _strNullValue = string.Empty;

        /// <summary> Report data row header relative position. </summary>
        private readonly int _nTitleRow = 1;

        /// <summary> The current excel document row. </summary>
        private int _nExcelRow = 1;

        /// <summary>
        /// Class construct.
        /// </summary>
        /// <param name="valueBag">The valueBag with extra settings in.
        /// 
        /// This allows you to set:
        ///     DocumentName - string<br />
        ///     DocumentPath - string<br />
        /// </param>
        /// <param name="cultureInfo">Culture information used for formatting values.</param>
        public TargetExcel(NameValueBagObject valueBag, CultureInfo cultureInfo) :
            base(valueBag)
        {
            // A null culture falls back to the culture current at construction, before Open
            // switches the thread to en-US. This culture parses the incoming strings and supplies
            // the currency symbol.
            this._cultureInfo = (cultureInfo ?? CultureInfo.CurrentCulture);
        }

        public string HeaderFontName
        {
            get { return this._strHeaderFontName; }
            set { this._strHeaderFontName = value; }
        }

        public string BodyFontName
        {
            get { return this._strBodyFontName; }
            set { this._strBodyFontName = value; }
        }

        public int CellTruncatedCount { get { return _cellTruncatedCount; } }



        /// <summary>
        /// Open and initialise the target.
        /// </summary>
        /// <remarks>
        /// This should validate the source columns against the expected list.
        /// </remarks>
        /// <param name="sourceSchema">The input schema.</param>
        public override void Open(IColumnCollection sourceSchema)
        {
            int i = 0;

            // preserve culture for later
            this._ciPreserved = Thread.CurrentThread.CurrentCulture;
            // set the culture so we avoid formatting issues when using COM (in other cultures)
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            // create excel instance and setup excel app
            this._excelApp = Instance.Create();
            this._excelApp.Visible = false;
            // Screen updating stays off for the whole export for speed. Close turns it back on.
            this._excelApp.ScreenUpdating = false;
            // With alerts off, sheet deletes and other prompts cannot block the hidden, unattended
            // instance.
            this._excelApp.DisplayAlerts = false;

            // setup the workbook
            this._wbBook = this._excelApp.Workbooks.Add();
            // Workbooks.Add may create any number of sheets depending on Excel's settings. These
            // loops leave exactly one sheet.
            while (this._wbBook.Worksheets.Count < 1)
                this._wbBook.Worksheets.Add();
            // Sheet 2 is deleted each time because the indexes shift after every delete. This
            // needs DisplayAlerts off, or Excel would ask for confirmation.
            while (this._wbBook.Worksheets.Count > 1)
                this._wbBook.Worksheets[2].Delete();

            // get the report sheet and set it up
            this._wsReportSheet = (Worksheet)this._wbBook.Worksheets[1];
            this._wsReportSheet.Name = "Report";
            // Fonts and layout are set on the whole sheet before any column format or header is
            // applied, so the per-column settings in _WriteColumn override these defaults.
            this.Report_Prepare(this._wsReportSheet, this._nTitleRow);
            this._rngReport = (Range)this._wsReportSheet.Cells;
            // _nExcelRow starts on the title row and is moved one past it once the headers are
            // written, so data begins on the row after the title.
            this._nExcelRow = this._nTitleRow;

            // create the buffer
            this._aobjData = new object[TargetExcel.ROW_BUFFER_SIZE, sourceSchema.Count];

            _cellTruncatedCount = 0;

            // for each column in input grid... write column name
            for (i = 0; i < sourceSchema.Count; i++)
            {
                var rcDetails = sourceSchema[i];
                // write header cell
                this._WriteColumn(i, rcDetails);
            }
            this._nExcelRow++;
        }

        /// <summary>
        /// Write row of data to the target.
        /// </summary>
        /// <remarks>
        /// This sends the row to the output if conditions  are met.
        /// </remarks>
        /// <param name="sourceSchema">The input schema.</param>
        /// <param name="dataRow">The data row to process.</param>
        public override void WriteRow(IColumnCollection sourceSchema, Row dataRow)
        {
            // for each value in the grid row...
            for (int i = 0; i < sourceSchema.Count; i++)
            {
                var rcDetails = sourceSchema[i];

                // write value cell
                this._WriteCellBuffer(i, rcDetails, dataRow[rcDetails]);
            }

            // increment row count
            this._nBufferRow++;
            // if buffer full then flush. 
            if (this._nBufferRow >= TargetExcel.ROW_BUFFER_SIZE)
                this._WriteBufferRow(this._aobjData.GetLength(1));
        }

        /// <summary>
        /// Close the target.
        /// </summary>
        /// <remarks>
        /// This tells the target the input stream is complete.
        /// </remarks>
        /// <param name="bSuccessful">Whether the input stream allocation completed.</param>
        public override void Close(bool bSuccessful)
        {
            if (this._excelApp == null)
                return;

            // flush any remaining data
            this._WriteBufferRow(this._aobjData.GetLength(1));

            // standard tidy up release and destroy copmwrappers

            if (this._rngReport != null)
            {
                this._rngReport.Dispose();
                this._rngReport = null;
            }

            if (this._wsReportSheet != null)
            {
                // do report formatting
                this.Report_Tidy(this._wsReportSheet, this._nTitleRow, this._nExcelRow, this._aobjData.GetLength(1));
                // The report sheet is activated before release so that it is the sheet shown once
                // Excel becomes visible.
                this._wsReportSheet.Activate();
                this._wsReportSheet.Dispose();
                this._wsReportSheet = null;
            }

            if (this._wbBook != null)
            {
                this._wbBook.Dispose();
                this._wbBook = null;
            }

            // Screen updating, visibility and alerts are switched back on before the wrapper is
            // released, so the user is left with a normal, visible Excel showing the new workbook.
            this._excelApp.ScreenUpdating = true;
            this._excelApp.Visible = true;
            this._excelApp.DisplayAlerts = true;
            this._excelApp.Dispose();
            this._excelApp = null;

            // restore culture
            Thread.CurrentThread.CurrentCulture = this._ciPreserved;
        }

        private void _WriteColumn(int intColumn, Column colSource)
        {
            switch (colSource.ColumnType)
            {
                case TextType.Character:
                    // Excel columns are 1-based, so buffer column 0 becomes sheet column 1.
                    this.Prepare_StringColumn(this._wsReportSheet, colSource, this._nTitleRow, (intColumn + 1));
                    break;
                case TextType.Date:
                    this.Prepare_DateColumn(this._wsReportSheet, colSource, this._nTitleRow, (intColumn + 1));
                    break;
                case TextType.Time:
                    this.Prepare_TimeColumn(this._wsReportSheet, colSource, this._nTitleRow, (intColumn + 1));
                    break;
                case TextType.DateTime:
                    this.Prepare_DateTimeColumn(this._wsReportSheet, colSource, this._nTitleRow, (intColumn + 1));
                    break;
                case TextType.Float:
                    this.Prepare_FloatColumn(this._wsReportSheet, colSource, this._nTitleRow, (intColumn + 1));
                    break;
                case TextType.Number:
                    this.Prepare_NumberColumn(this._wsReportSheet, colSource, this._nTitleRow, (intColumn + 1));
                    break;
                case TextType.Text:
                    this.Prepare_TextColumn(this._wsReportSheet, colSource, this._nTitleRow, (intColumn + 1));
                    break;
                // Column types not listed here get neither a column format nor a header cell.
                default:
                    break;
            }
        }
        /// <summary> Write the cell to the internal buffer. </summary>
        private void _WriteCellBuffer(int intColumn, Column colSource, string strValue)
        {
            // parse the value
            colSource.ColumnType.TryParseValue(this._cultureInfo, strValue, out object value);

            // do not write anything if the value is null! (saves the empty::empty roundtrip!)
            if (value == null)
            {
                // A value that failed to parse, or parsed to null, is written as an empty string.
                // The cell is cleared instead of keeping what the previous buffer pass left there.
                this._aobjData[this._nBufferRow, intColumn] = this._strNullValue;
                return;
            }

            // handle the type
            switch (colSource.ColumnType)
            {
                // if its a date, verify it is valid for Excel (1900 - 9999)
                case TextType.Date:
                case TextType.DateTime:
                    // will ONLY write >= X and <= Y
                    if (this.IsValid_Date((DateTime)value) == false)
                        value = $"#Error: invalid Excel date '{value}'";
                    break;

                // if its a time, zero the date so we dont write it
                case TextType.Time:
                    // Only the time of day is kept, placed on DateTime.MinValue's date, so the
                    // date part of the value does not carry into the cell.
                    value = (DateTime.MinValue.Add(((DateTime)value).TimeOfDay));
                    break;

                // none needed
                case TextType.Character:
                case TextType.Number:
                case TextType.Float:
                case TextType.Text:
                default:
                    break;
            }

            // set raw or use the formatted value
            switch (colSource.ColumnType)
            {
                // multi-line text needs its newlines fixed
                case TextType.Text:
                    // Text values go through Format_MultiLine, which normalises line breaks,
                    // escapes leading formula symbols and caps the length.
                    this._aobjData[this._nBufferRow, intColumn] = this.Format_MultiLine((string)value);
                    break;
                // basic types are fine to write
                case TextType.Character:
                case TextType.Date:
                case TextType.DateTime:
                case TextType.Time:
                case TextType.Float:
                case TextType.Number:
                    this._aobjData[this._nBufferRow, intColumn] = value;
                    break;
            }
        }
        /// <summary> Write the buffer to the current row. </summary>
        public void _WriteBufferRow(int nColumns)
        {
            // With nothing buffered there is no COM call. This covers a flush straight after a
            // full-buffer flush, and an export with no data rows.
            if (this._nBufferRow <= 0)
                return;

            // create target range
            using (var rngOneRow = this._rngReport[this._nExcelRow, 1])
            using (var rngResize = rngOneRow.Resize(this._nBufferRow, nColumns))
                try
                {
                    // write the data to the workbook for the current target rows (PERFORMANCE = Very Fast)
                    rngResize.Value = this._aobjData;
                }
                catch (System.Exception ex)
                {
                    AppLog.Output.WriteError($"Writing {this._nBufferRow} rows from row {this._nExcelRow}", "Excel", ex);
                    // this can die sometimes because apparently some cell formats can get upset
                    // if that happens we need to un-wind some other way...
                    // EXCEPTION: Exception from HRESULT: 0x800A03EC

                    // passes a ton of cells > 32k chars & apparently will throw an exception 
                    // http://www.vbaexpress.com/kb/getarticle.php?kb_id=461
                }

            // update the excel row and reset the buffer row
            this._nExcelRow += this._nBufferRow;
            this._nBufferRow = 0;
        }

        /// <summary> Initial report prep. </summary>
        private void Report_Prepare(Worksheet wsReportSheet, int nTitleRow)
        {
            // prepare entire sheet
            using (Range rngCells = wsReportSheet.Cells)
            {
                // set default font
                rngCells.Font.Name = this._strBodyFontName;
                rngCells.Font.Size = 10;
                // set default attributes
                rngCells.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                rngCells.VerticalAlignment = XlVAlign.xlVAlignTop;
                rngCells.WrapText = false;
                rngCells.Orientation = 0; // horizontal
                rngCells.AddIndent = false;
                rngCells.IndentLevel = 0;
                rngCells.ShrinkToFit = false;
                rngCells.MergeCells = false;

                // put to the top of the sheet
                wsReportSheet.Activate();

                // freeze the heading rows
                wsReportSheet.Rows[nTitleRow + 1].Select();
                // Freezing at the row below the title keeps the header row in view while
                // scrolling.
                this._excelApp.ActiveWindow.FreezePanes = true;
            }
        }
        /// <summary> Tidy up the report. </summary>
        private void Report_Tidy(Worksheet wsReportSheet, int nTitleRow, int nRows, int nColumns)
        {
            Range rngTitleRow = null;
            Range rngDataRange = null;

            var strDocumentPath = base.ValueBag.GetValue<string>("DocumentName", "Report");

            // autofit columns done at end of excel level for CPU
            // performance and should happen afterwheddings have been set.
            using (Range rngCells = wsReportSheet.Cells)
            {
                rngCells.ColumnWidth = ROW_BUFFER_SIZE;
                // Fitting is done once, at the end, rather than per row, because each AutoFit is a
                // costly COM call.
                rngCells.EntireColumn.AutoFit();
                rngCells.RowHeight = 1;
                // Rows are set to a minimum height before AutoFit so that each row fits its
                // wrapped content.
                rngCells.EntireRow.AutoFit();
            }

            // setup page layout
            try
            {
                rngTitleRow = wsReportSheet.Rows[nTitleRow];
                // If GetBlock returns null, reading its Address throws. The catch below logs that,
                // and the rest of the page setup is skipped.
                rngDataRange = this.GetBlock(wsReportSheet, (nTitleRow + 1), 1, nColumns, nRows - 1);

                using (PageSetup psLayout = wsReportSheet.PageSetup)
                {
                    // The title row repeats at the top of every printed page.
                    psLayout.PrintTitleRows = rngTitleRow.Address;
                    psLayout.PrintTitleColumns = string.Empty;
                    psLayout.PrintArea = rngDataRange.Address;
                    // Excel header codes: &"font" selects the font, &P is the page number, &N is
                    // the page count, &D is the print date and &16 is the point size.
                    psLayout.LeftHeader = $"&\"{this._strHeaderFontName}\"Page &P of &N";
                    psLayout.CenterHeader = $"&\"{this._strHeaderFontName},Bold\"&16{strDocumentPath}";
                    psLayout.RightHeader = $"&\"{this._strHeaderFontName}\"&D";
                    psLayout.LeftFooter = string.Empty;
                    psLayout.CenterFooter = string.Empty;
                    psLayout.RightFooter = string.Empty;
                    psLayout.PrintHeadings = false;
                    psLayout.LeftMargin = this._excelApp.CentimetersToPoints(2d);
                    psLayout.RightMargin = this._excelApp.CentimetersToPoints(2d);
                    psLayout.TopMargin = this._excelApp.CentimetersToPoints(2.5d);
                    psLayout.BottomMargin = this._excelApp.CentimetersToPoints(2d);
                    psLayout.HeaderMargin = this._excelApp.CentimetersToPoints(1.3d);
                    psLayout.FooterMargin = this._excelApp.CentimetersToPoints(1.3d);
                    psLayout.PrintGridlines = true;
                    psLayout.PrintComments = XlPrintLocation.xlPrintNoComments;
                    psLayout.CenterHorizontally = true;
                    psLayout.CenterVertically = false;
                    psLayout.Orientation = XlPageOrientation.xlLandscape;
                    psLayout.Draft = false;
                    psLayout.FirstPageNumber = -4105;  // automatic
                    // Pages are numbered across the columns first, then down the rows.
                    psLayout.Order = XlOrder.xlOverThenDown;
                    // Zoom must be false for the FitToPages settings to take effect.
                    psLayout.Zoom = false;
                    // All columns are fitted to one page width. Rows run over as many pages as
                    // needed, up to the tall limit.
                    psLayout.FitToPagesWide = 1;
                    psLayout.FitToPagesTall = ROW_BUFFER_SIZE;
                }
            }

            catch (Exception ex)
            {
                AppLog.Output.WriteError("Sheet tidy", "Excel", ex);
            }
        }

        private void Prepare_StringColumn(Worksheet wsTargetSheet, Column rcDetails, int nRow, int nColumn)
        {
            // define range
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                // do standard things
                this.Column_ApplyFormatting(rngColumn, rcDetails);

                // string specific things
                try { rngColumn.NumberFormatLocal = "@"; }
                catch (Exception ex) { AppLog.Output.WriteError("Applying string format", "Excel", ex); }
            }

            // do standard title/header for column 
            this.Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        private void Prepare_TextColumn(Worksheet wsTargetSheet, Column rcDetails, int nRow, int nColumn)
        {
            // define range
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                // do standard things
                this.Column_ApplyFormatting(rngColumn, rcDetails);

                // string specific things
                try
                {
                    rngColumn.NumberFormatLocal = "@";
                    // Multi-line text is top-aligned so that tall wrapped rows read from their
                    // first line.
                    rngColumn.VerticalAlignment = XlVAlign.xlVAlignTop;
                }
                catch (Exception ex) { AppLog.Output.WriteError("Applying text format", "Excel", ex); }
            }

            // do standard title/header for column 
            this.Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        private void Prepare_DateColumn(Worksheet wsTargetSheet, Column rcDetails, int nRow, int nColumn)
        {
            // define range
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                // do standard things
                this.Column_ApplyFormatting(rngColumn, rcDetails);

                // string specific things
                try { rngColumn.NumberFormatLocal = this.DateTime_TranslateFormatChars(wsTargetSheet.Application, this.Date_CheckFormatString(rcDetails)); }
                catch (Exception ex) { AppLog.Output.WriteError("Applying date format", "Excel", ex); }
            }

            // do standard title/header for column 
            this.Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        private void Prepare_TimeColumn(Worksheet wsTargetSheet, Column rcDetails, int nRow, int nColumn)
        {
            // define range
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                // do standard things
                this.Column_ApplyFormatting(rngColumn, rcDetails);

                // string specific things
                try { rngColumn.NumberFormatLocal = this.DateTime_TranslateFormatChars(wsTargetSheet.Application, this.Time_CheckFormatString(rcDetails)); }
                catch (Exception ex) { AppLog.Output.WriteError("Applying time format", "Excel", ex); }
            }

            // do standard title/header for column 
            this.Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        private void Prepare_DateTimeColumn(Worksheet wsTargetSheet, Column rcDetails, int nRow, int nColumn)
        {
            // define range
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                // do standard things
                this.Column_ApplyFormatting(rngColumn, rcDetails);

                // string specific things
                try { rngColumn.NumberFormatLocal = this.DateTime_TranslateFormatChars(wsTargetSheet.Application, this.DateTime_CheckFormatString(rcDetails)); }
                catch (Exception ex) { AppLog.Output.WriteError("Applying date/time format", "Excel", ex); }
            }

            // do standard title/header for column 
            this.Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        private void Prepare_CurrencyColumn(Worksheet wsTargetSheet, Column rcDetails, int nRow, int nColumn)
        {
            // define range
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                // do standard things
                this.Column_ApplyFormatting(rngColumn, rcDetails);

                // string specific things
                try { rngColumn.NumberFormatLocal = "_-[$<sym>] * #,##0.00_-;-[$<sym>] * #,##0.00_-;_-[$<sym>] * \"-\"??_-;_-@_-".Replace("<sym>", this._cultureInfo.NumberFormat.CurrencySymbol); }
                catch (Exception ex) { AppLog.Output.WriteError("Applying currency format", "Excel", ex); }
            }

            // do standard title/header for column 
            this.Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        private void Prepare_PercentColumn(Worksheet wsTargetSheet, Column rcDetails, int nRow, int nColumn)
        {
            // define range
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                // do standard things
                this.Column_ApplyFormatting(rngColumn, rcDetails);

                // string specific things
                try { rngColumn.NumberFormatLocal = "0%"; }
                catch (Exception ex) { AppLog.Output.WriteError("Applying percent format", "Excel", ex); }
            }

            // do standard title/header for column 
            this.Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        private void Prepare_NumberColumn(Worksheet wsTargetSheet, Column rcDetails, int nRow, int nColumn)
        {
            // define range
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                // do standard things
                this.Column_ApplyFormatting(rngColumn, rcDetails);

                // string specific things
                try { rngColumn.NumberFormatLocal = "0"; }
                catch (Exception ex) { AppLog.Output.WriteError("Applying number format", "Excel", ex); }
            }

            // do standard title/header for column 
            this.Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }
        private void Prepare_FloatColumn(Worksheet wsTargetSheet, Column rcDetails, int nRow, int nColumn)
        {
            // define range
            using (var rngColumn = wsTargetSheet.Columns[nColumn])
            {
                // do standard things
                this.Column_ApplyFormatting(rngColumn, rcDetails);

                // string specific things
                try { rngColumn.NumberFormatLocal = "0.00"; }
                catch (Exception ex) { AppLog.Output.WriteError("Applying float format", "Excel", ex); }
            }

            // do standard title/header for column 
            this.Column_ApplyTitle(wsTargetSheet, rcDetails, nRow, nColumn);
        }

        /// <summary> Apply standard formatting options. </summary>
        private void Column_ApplyFormatting(Range rngColumn, Column rcDetails)
        {
            // prepare standard formatting
            rngColumn.HorizontalAlignment = this.GetExcelAlignment(rcDetails);
            rngColumn.WrapText = false;
        }
        /// <summary> Apply standard title/header. </summary>
        private void Column_ApplyTitle(Worksheet wsTargetSheet, Column rcDetails, int nRow, int nColumn)
        {
            using (var rngHeader = wsTargetSheet.Cells[nRow, nColumn])
            {
                rngHeader.Value = rcDetails.Name;
                // Header cells wrap and are bold. The column widths are fitted later, in
                // Report_Tidy.
                rngHeader.WrapText = true;
                rngHeader.Font.Bold = true;
            }
        }


        /// <summary> Return a range for the area specified. </summary>
        private Range GetBlock(Worksheet wsTargetSheet, int nTop, int nLeft, int nWidth, int nHeight)
        {
            Range rngTarget = null;
            Range rngCell = null;

            try
            {
                using (var rngSheet = wsTargetSheet.Cells)
                {
                    rngCell = rngSheet[nTop, nLeft];
                    // Resize takes rows then columns, while this method takes width before height.
                    // If the lookup throws, the method returns null.
                    rngTarget = rngCell.Resize(nHeight, nWidth);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Only the single-cell range is released here. The resized range is returned to
                // the caller.
                if (rngCell != null)
                    rngCell.Dispose();
            }

            return (rngTarget);
        }

        /// <summary> Return the XlHAlign value for the specified column. </summary>
        private XlHAlign GetExcelAlignment(Column rcDetails)
        {
            // Always returns left alignment. The column details are not consulted.
            return (XlHAlign.xlHAlignLeft);
        }

        /// <summary>
        /// Translate D M Y etc to H, d as needed
        /// </summary>
        private string DateTime_TranslateFormatChars(Application appDest, string strSource)
        {
            // NumberFormatLocal reads format letters in the application's own locale, so the .NET
            // pattern letters are swapped for the codes the running application reports.
            var sb = new StringBuilder(strSource);
            sb.Replace("H", appDest.get_International(XlApplicationInternational.xlHourCode));
            sb.Replace("m", appDest.get_International(XlApplicationInternational.xlMinuteCode));
            sb.Replace("s", appDest.get_International(XlApplicationInternational.xlSecondCode));
            sb.Replace("y", appDest.get_International(XlApplicationInternational.xlYearCode));
            // Replace "M" before "tt" becomes "AM/PM", or the M's of AM/PM would be turned into
            // the month code. Replace "tt" before "t", or "tt" would become "A/PA/P".
            sb.Replace("M", appDest.get_International(XlApplicationInternational.xlMonthCode));
            sb.Replace("d", appDest.get_International(XlApplicationInternational.xlDayCode));
            sb.Replace("tt", "AM/PM");
            sb.Replace("t", "A/P");
            return sb.ToString();
        }


        /// <summary> Given a column, return appropriate picture output format string. </summary>
        private string Date_CheckFormatString(Column colSource)
        {
            string strFormat = "yyyy-MM-dd";

            if (strFormat.IndexOfAny(new char[] { 'y', 'M', 'd' }) == -1)
                strFormat = this._cultureInfo.DateTimeFormat.ShortDatePattern;
            return (strFormat);
        }

        /// <summary> Given a column, return appropriate picture output format string. </summary>
        private string Time_CheckFormatString(Column colSource)
        {
            string strFormat = "HH:mm:ss";

            if (strFormat.IndexOfAny(new char[] { 'H', 'm', 's' }) == -1)
                strFormat = this._cultureInfo.DateTimeFormat.ShortTimePattern;
            return (strFormat);
        }

        /// <summary> Given a column, return appropriate picture output format string. </summary>
        private string DateTime_CheckFormatString(Column colSource)
        {
            string strFormat = "yyyy-MM-dd HH:mm:ss";

            if (strFormat.IndexOfAny(new char[] { 'H', 'm', 's', 'y', 'M', 'd' }) == -1)
                strFormat = this._cultureInfo.DateTimeFormat.ShortDatePattern + " " +
                    this._cultureInfo.DateTimeFormat.ShortTimePattern;
            return (strFormat);
        }




        /// <summary> Check the value is ok for excel writing the date object. </summary>
        private bool IsValid_Date(DateTime dtTest)
        {
            // Excel's date serial numbers start in 1900, and DateTime cannot go past year 9999.
            return
                (dtTest.Year >= 1900 &&
                 dtTest.Year <= 9999);
        }

        /// <summary> Return a string with excel multi-line that can be set as value. </summary>
        private string Format_MultiLine(string strValue)
        {
            // All line-break forms are reduced to "\n", the line break Excel uses inside a cell.
            string strOut = LineBreak.Expression.Replace(strValue, "\n");

            // if we start with a symbol for excel those are bad
            if (strOut.StartsWith("-") || strOut.StartsWith("+") || strOut.StartsWith("="))
            {
                // A leading apostrophe makes Excel keep the value as literal text. Without it,
                // values starting with =, + or - would be read as formulas.
                strOut = "'" + strOut;
            }

            // if we are longer than excel can cope with then cut
            if (strOut.Length >= MAX_CELL_SIZE)
            {
                strOut = strOut.Substring(0, MAX_CELL_SIZE);
                this._cellTruncatedCount++;
            }

            return (strOut);
        }

        #endregion
    }
}
