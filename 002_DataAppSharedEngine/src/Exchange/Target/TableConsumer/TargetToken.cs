/*
 * Writes each source row as token-delimited text to the base class's text storage. Open resets the
 * record count and reads the record and field tokens from the descriptor's profile. When the
 * IncludeHeader value allows it, Open also writes the column names as a first record. WriteRow
 * then writes one record per row through the same helpers, and Close closes the sink and logs the
 * count. Open must run before WriteRow because the row count and the token fields it fills are
 * shared by every later write.
 */
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Architecture.Logging.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using WelmeLio.Core.Architecture.Logging.Extentions;
using DataApp.Shared.Engine.Exchange.Constant;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <summary>
    /// Writes token-delimited text: each record between the record open and close tokens, records
    /// split by the record separator (and a line break when asked), each cell between the field
    /// open and close tokens, cells split by the field separator (and a line break when asked).
    /// A token given on one side only is used on both.
    /// </summary>
    public class TargetToken : TargetTextBase
    {
        /// <summary>
        /// Kept with its concrete type so that Profile.Tokens, Location and Name can be read
        /// without a cast.
        /// </summary>
        private readonly TokenTargetDescriptor _targetDescriptor;
        /// <summary>
        /// Counts every record written, the header included; only "more than zero" matters, and it
        /// decides whether a record separator comes first.
        /// </summary>
        private int _rowCount = 0;

        /// <summary>
        /// Filled by Output_Initialise on each Open; an empty token writes nothing, so a profile
        /// without tokens gives bare cells.
        /// </summary>
        private string _strRecordOpen = string.Empty;
        private string _strRecordClose = string.Empty;
        private string _strRecordSeparate = string.Empty;
        private bool _recordSeparateNewLine;
        private string _strFieldOpen = string.Empty;
        private string _strFieldClose = string.Empty;
        private string _strFieldSeparate = string.Empty;
        private bool _fieldSeparateNewLine;

        public TargetToken(string groupName, TokenTargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget) : base(groupName, targetDescriptor, valueBag, logTarget)
        {
            _targetDescriptor = targetDescriptor;
        }

        public override void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> sourceSchema)
        {
            // Taken from the value bag as IncludeHeader, true when not set; false skips the header
            // record and leaves only data rows.
            var bAppendOutput = ValueBag.GetValue(ValueCode.IncludeHeader, true);

            LogTarget.WriteInformation("Processing '" + _targetDescriptor.Location + "'", GetType().Name, _targetDescriptor.Name);

            // Reset here so that a reopened target does not start its first record with a
            // separator.
            _rowCount = 0;
            Sink_Open(false);
            // Tokens are loaded after the sink opens and before the header, so the header uses the
            // same tokens as the data.
            Output_Initialise();

            if (bAppendOutput == false)
                return;

            // The header is an ordinary record with the column names as cells, so it counts in
            // _rowCount and the first data row is preceded by a separator.
            Output_RecordStart();
            for (var intColumn = 0; intColumn < sourceSchema.Count; intColumn++)
            {
                // Column 0 gets no separator; each later column is preceded by one.
                Output_FieldSeparator(intColumn);
                Output_Cell(sourceSchema[intColumn].Name);
            }
            Output_RecordEnd();
        }

        public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> sourceSchema, StageRow dataRow)
        {
            Output_RecordStart();
            for (var intColumn = 0; intColumn < sourceSchema.Count; intColumn++)
            {
                Output_FieldSeparator(intColumn);
                // The cell is looked up by its schema column; a null or empty value still writes
                // the field open and close tokens.
                Output_Cell(dataRow[sourceSchema[intColumn]]);
            }
            Output_RecordEnd();
        }

        public override void Close(ITaskMonitor monitor, bool bSuccessful)
        {
            // Without text storage there is nothing to close and nothing is logged.
            if (TextStorage == null)
                return;

            // The logged count comes from the monitor, not from _rowCount, which would include the
            // header record.
            Sink_Close(true, bSuccessful);

            LogTarget.WriteInformation($"{monitor.RowCount} rows processed", GetType().Name, _targetDescriptor.Name);
        }

        private void Output_Initialise()
        {
            // A null token becomes an empty string, so the length tests below and every Write can
            // rely on a non-null value.
            var tokens = _targetDescriptor.Profile.Tokens;
            _strRecordOpen = tokens.RecordOpen ?? string.Empty;
            _strRecordClose = tokens.RecordClose ?? string.Empty;
            _strRecordSeparate = tokens.RecordSeparate ?? string.Empty;
            _recordSeparateNewLine = tokens.RecordSeparateNewLine;
            _strFieldOpen = tokens.FieldOpen ?? string.Empty;
            _strFieldClose = tokens.FieldClose ?? string.Empty;
            _strFieldSeparate = tokens.FieldSeparate ?? string.Empty;
            _fieldSeparateNewLine = tokens.FieldSeparateNewLine;

            // A token given on one side is mirrored to the other: FieldOpen "'" with no FieldClose
            // and cells "x" and "" with FieldSeparate ";" give 'x';''.
            if (_strRecordOpen.Length > 0 && _strRecordClose.Length == 0)
                _strRecordClose = _strRecordOpen;
            if (_strRecordOpen.Length == 0 && _strRecordClose.Length > 0)
                _strRecordOpen = _strRecordClose;
            if (_strFieldOpen.Length > 0 && _strFieldClose.Length == 0)
                _strFieldClose = _strFieldOpen;
            if (_strFieldOpen.Length == 0 && _strFieldClose.Length > 0)
                _strFieldOpen = _strFieldClose;
        }

        private void Output_RecordStart()
        {
            // Separators go between records only, never before the first.
            if (_rowCount > 0)
            {
                // With RecordSeparate "," and the new-line flag set, the output between records is
                // "," and then a line break, followed by the next record's open token.
                TextStorage.Output.Write(_strRecordSeparate);
                if (_recordSeparateNewLine)
                    TextStorage.Output.WriteLine();
            }
            TextStorage.Output.Write(_strRecordOpen);
        }

        private void Output_RecordEnd()
        {
            TextStorage.Output.Write(_strRecordClose);
            // The count goes up only after the close token, so the next Output_RecordStart sees
            // this record and writes a separator.
            _rowCount++;
        }

        private void Output_FieldSeparator(int intColumn)
        {
            if (intColumn == 0)
                return;
            // The same order as between records applies: the separator token first, then an
            // optional line break, then the next cell's open token.
            TextStorage.Output.Write(_strFieldSeparate);
            if (_fieldSeparateNewLine)
                TextStorage.Output.WriteLine();
        }

        private void Output_Cell(string strContent)
        {
            TextStorage.Output.Write(_strFieldOpen);
            if (!string.IsNullOrEmpty(strContent))
                TextStorage.Output.Write(strContent);
            TextStorage.Output.Write(_strFieldClose);
        }
    }
}
