/*
 * Writes staged rows as JSON objects through a text sink, one object per WriteRow call, with one
 * member per schema column. Open reads the root-object and compact-format flags from the profile,
 * opens the sink and, when the root object is on, writes an opening bracket; Close writes the
 * closing bracket before the final sink close. Rows are comma separated only inside that bracket;
 * without it, each object simply starts on a new line. _indent is shared by the row writers and
 * tracks the tab depth. Suspend and Resume close and reopen the same sink between rows.
 */
using System.Text;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.Text.Serialisation.JSON.Output;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Text.Serialisation.Accessor;
using WelmeLio.Core.Text.Serialisation.JSON.Helper;
using DataApp.Shared.Engine.Exchange.Target.Helper;
using WelmeLio.Core.TextTable.Storage.Shared.Helper;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using DataApp.Shared.Engine.Exchange.Constant;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    public class TargetJSON :
        TargetBase,
        ITargetInteruptable
    {
        private readonly JSONTargetDescriptor _targetDescriptor;
        private ISinkText _textStorage = null;
        private int _rowCount = 0;

        /// <summary>
        /// Both are reused for every value that FormatterHelper writes in CellOutput; _metaCache is
        /// indexed by each column's system type.
        /// </summary>
        private readonly OutputOptions _outputOptions = new OutputOptions();
        private readonly TypeMetaCache _metaCache = new TypeMetaCache();
        /// <summary>
        /// Tab depth: OutputOpen raises it to 1 under the root bracket, and WriteRow raises it one
        /// more for the members, so row braces sit at one tab and members at two.
        /// </summary>
        private int _indent = 0;

        private bool _createRootObject = false;
        private bool _compactFormat = false;


		public TargetJSON(string groupName, JSONTargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget) : base(groupName, valueBag, logTarget)
        {
            _targetDescriptor = targetDescriptor;
        }

        public ISink Storage => _textStorage;

        public override void Open(ITaskMonitor monitor, WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumnCollection<WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn> sourceSchema)
        {
            _rowCount = 0;

            // Flags are read on each Open and held in fields, because the row writers and
            // OutputClose must use the same settings that OutputOpen used.
            _createRootObject = _targetDescriptor.Profile.CreateRootObject;
            _compactFormat = _targetDescriptor.Profile.CompactFormat;

            LogTarget.WriteInformation("Processing '" + _targetDescriptor.Location + "'", GetType().Name, _targetDescriptor.Name);

            Sink_Open(false);
            OutputOpen();
		}

        public void Suspend()
        {
            Sink_Close(false, false);
        }       
        
        public void Resume()
        {
	        Sink_Open(true);
        }

        public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> sourceSchema, StageRow dataRow)
        {
            var colSource = 0;

            // * Row *
            RowOpen();
     
            // Members are indented one level deeper than the row braces; the matching decrement
            // before RowClose brings the closing brace back to the row's level.
            _ = _indent++;

            // * Columns *
            for (; colSource < sourceSchema.Count; colSource++)
            {
                var colDef = sourceSchema[colSource];

                var objValue = dataRow[colDef];

                CellOutput(colSource, colDef, objValue);
            }

            _ = _indent--;

            RowClose();

            // _rowCount counts only data rows, since Open writes no header, so the first row gets
            // no leading comma or newline.
            _rowCount++;
        }

        public override void Close(ITaskMonitor monitor, bool bSuccessful)
        {
            if (_textStorage == null)
                return;

            // The closing bracket must be written before the final Sink_Close, which finalises the
            // output.
            OutputClose();

            if (bSuccessful && _targetDescriptor.Profile.AppendExtraLine)
                _textStorage.Output.WriteLine();

			Sink_Close(true, bSuccessful);

            LogTarget.WriteInformation($"{monitor.RowCount} rows processed", GetType().Name, _targetDescriptor.Name);
        }

        private void OutputOpen()
        {
            if (_createRootObject)
            {
                _textStorage.Output.WriteLine("[");
                _indent++;
            }
        }

        private void OutputClose()
        {
            if (_createRootObject)
            {
                _indent--;
                // Ends the last row's line so that the bracket sits on its own line; for example,
                // a non-compact run ends with a tab and "}" on one line, then "]".
                _textStorage.Output.WriteLine();
                _textStorage.Output.Write("]");
            }
        }

        private void RowOpen()
        {
            if (_rowCount > 0)
            {
                if (_createRootObject)
                    _textStorage.Output.Write(",");

                _textStorage.Output.WriteLine();
            }

            // The row's indent is written even in compact format; only the members drop their
            // tabs.
            _textStorage.Output.Write(new string('\t', _indent));
            _textStorage.Output.Write("{");

            if (!_compactFormat)
                _textStorage.Output.WriteLine();
        }

        private void CellOutput(int intColumn, IDataColumn colSource, object objValue)
        {
            // Converts the staged value to the column's type; any nonzero result is treated as
            // failure, and the member is then written with a null value.
            if (DatumConversions.TryConvertType((IDatum)colSource, objValue, out var convertedValue) != 0)
            {
                convertedValue = null;
            }

            if (intColumn > 0)
            {
                _textStorage.Output.Write(",");
                // Compact format keeps the row on one line, so two columns give {"A": a, "B": b},
                // where a and b are the written values; otherwise each member gets its own line.
                if (_compactFormat)
                {
                    _textStorage.Output.Write(" ");
                }
                else
                {
                    _textStorage.Output.WriteLine();
                }
            }

            if (!_compactFormat)
                _textStorage.Output.Write(new string('\t', _indent));

            // The column name goes out as a JSON string key, followed by a colon and the value
            // written for the column's system type.
            FormatterHelper.WriteString(_textStorage.Output, colSource.Name, _outputOptions);
            _textStorage.Output.Write(": ");
            FormatterHelper.Write(_textStorage.Output, _metaCache[((IDatum)colSource).SystemType], convertedValue, _outputOptions);
        }

        private void RowClose()
        {
            if (!_compactFormat)
            {
                _textStorage.Output.WriteLine();
                _textStorage.Output.Write(new string('\t', _indent));
            }

            _textStorage.Output.Write("}");
        }

        private void Sink_Open(bool appendText)
        {
	        if (_textStorage == null)
	        {
		        // Helper, if the caller has defined the string-encoding to use, we honour that request.
		        var encoding = ValueBag.GetValue(ValueCode.TextEncoding, (Encoding)null);

				// This is the mechanism that allows the caller, if they wish, to ignore the specified encoding == to force the specific encoding to be used for all text output.
		        var textEncoding = _targetDescriptor.Profile.CreateEncoding(encoding);

                var strFileName = TargetNameHelper.FileNameWithGroup(_targetDescriptor.Location, GroupName);

                switch (_targetDescriptor.Container)
		        {
			        case ITargetContainerDescriptorStream targetContainer:
					{
						// Preview mode collects the text in an in-memory buffer rather than a
						// container sink; a successful final close passes it on through
						// SetPreviewOutput.
						if (PreviewMode)
					        _textStorage = new Sink.SinkText_Buffer(textEncoding);
						else
					        _textStorage = targetContainer.CreateSink(targetContainer.RebaseTargetPath(strFileName), textEncoding, _targetDescriptor.Profile.LineSeperator);

						break;
					}
		        }
			}

			_textStorage.OutputOpen(appendText);
		}

        private void Sink_Close(bool finalClose, bool bSuccessful)
	    {
		    if (_textStorage == null)
			    return;

		    _textStorage.OutputClose(finalClose, bSuccessful);

		    // If we have a 'preview mode' set, and we finalised successfully,
		    // we would like to supply the text output back to the caller
		    if (finalClose && bSuccessful)
			    SetPreviewOutput(_textStorage);

		    // Clearing the sink after the final close makes a second Close return early; a
		    // suspended sink is kept for Resume.
		    if (finalClose)
			    _textStorage = null;
	    }
    }
}
