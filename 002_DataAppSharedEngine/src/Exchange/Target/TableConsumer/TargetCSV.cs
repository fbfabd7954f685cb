using System.Text;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Architecture.Logging.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.TextTable.TabularFormat;
using DataApp.Shared.Engine.Exchange.Target.Helper;
using DataApp.Shared.Engine.Exchange.Constant;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <remarks>
    /// Field Open/Close can contain text, such as:
    /// 
    ///    "FOP": "[",
    ///    "FCP": "]",
    /// 
    /// or, for a single token, one can use the same value:
    /// 
    ///    "FOP": "\"",
    ///    "FCP": "\"",
    /// 
    /// In this case it is simplier to repeatedly add the same token, the way we have done it here, ie "FOP": "\"",
    /// which we are going to make the assumption of in the following code where we use the same token for
    /// both fase if a single string is provided.
    /// </remarks>
    public class TargetCSV :
        TargetBase,
        ITargetInteruptable
    {
        /// <summary>
        /// Settings come from the descriptor's profile; the tokens themselves are read on every
        /// Open so that a reused instance picks up the current profile.
        /// </summary>
        private readonly CSVTargetDescriptor _targetDescriptor;
	    /// <summary>
	    /// Null whenever no sink exists: set on Open, kept through Suspend and Resume, cleared by
	    /// the final Close.
	    /// </summary>
	    private ISinkText _textStorage = null;
	    /// <summary>
	    /// Counts the header line as a row, so the first data row knows a line break must come
	    /// before it.
	    /// </summary>
	    private int _rowCount = 0;

	    private CellFormater _fieldProcessor = null;
        private string _strFieldOpen = string.Empty;
        private string _strFieldClose = string.Empty;
        private string _strFieldSeparate = string.Empty;
        private readonly bool _bAlwaysSurround;

        public TargetCSV(string groupName, CSVTargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget) : base(groupName, valueBag, logTarget)
        {
            _targetDescriptor = targetDescriptor;
            _bAlwaysSurround = _targetDescriptor.Profile.AlwaysSurround;
        }


        public ISink Storage => _textStorage;
        public bool AlwaysSurround => _bAlwaysSurround;

        public override void Open(ITaskMonitor monitor, WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumnCollection<WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn> sourceSchema)
        {
            // The caller may ask for the column header line to be left out.
            var bAppendOutput = ValueBag.GetValue(ValueCode.IncludeHeader, true);

            LogTarget.WriteInformation("Processing '" + _targetDescriptor.Location + "'", GetType().Name, _targetDescriptor.Name);

            _rowCount = 0;
            // The sink must be open before Output_Initialise and Output_SkippedLines write
            // anything, and false here starts fresh output instead of appending.
            Sink_Open(false);
            Output_Initialise();
            Output_SkippedLines();

            if (bAppendOutput == false)
	            return;

            // * Start At First Column *
            // Output the Column Headers from Source
            for (var intColumn = 0; intColumn < sourceSchema.Count; intColumn++)
            {
                var colSource = sourceSchema[intColumn];

                if (intColumn > 0)
                    _textStorage.Output.Write(_strFieldSeparate);

                Output_Cell(colSource.Name);
            }

            // Counting the header makes the first WriteRow begin with a line break, so the header
            // is never fused to the first row.
            _rowCount++;
        }

        public void Suspend()
        {
            // Only the output is closed: finalClose false keeps the output for a later Resume, and
            // no preview is published.
            Sink_Close(false, false);
        }

        public void Resume()
        {
	        // Reopening in append mode carries on after the text written before Suspend.
	        Sink_Open(true);
        }

        public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> sourceSchema, StageRow dataRow)
        {
            // Line breaks come before each row instead of after, so the last row has no trailing
            // break unless AppendExtraLine asks for one.
            if (_rowCount > 0)
                _textStorage.Output.WriteLine();

            // * Start At First Column *
            // Output the row's cells
            for (var intColumn = 0; intColumn < sourceSchema.Count; intColumn++)
            {
                var colSource = sourceSchema[intColumn];

                if (intColumn > 0)
                    _textStorage.Output.Write(_strFieldSeparate);

                var strContent = dataRow[colSource];

                Output_Cell(strContent);
            }

            _rowCount++;
        }

        public override void Close(ITaskMonitor monitor, bool bSuccessful)
        {
            // A target that was never opened, or was already finally closed, has nothing to
            // finish.
            if (_textStorage == null)
                return;

            // The extra line is only added to output that completed; a failed run is closed as it
            // stands.
            if (bSuccessful && _targetDescriptor.Profile.AppendExtraLine)
                _textStorage.Output.WriteLine();

	        Sink_Close(true, bSuccessful);

            LogTarget.WriteInformation($"{monitor.RowCount} rows processed", GetType().Name, _targetDescriptor.Name);
        }

        private void Output_Initialise()
        {
            // The Field Open/Close can contain text, such as:
            //    "FOP": "[",
            //    "FCP": "]",
            // or, for a single token, one can use the same value:
            //    "FOP": "\"",
            //    "FCP": "\"",
            // In this case it is simplier to repeatedly add the same token, the way we have done it here, ie "FOP": "\"",
            // which we are going to make the assumption of in the following code where we use the same token for
            // both fase if a single string is provided.

            _strFieldOpen = _targetDescriptor.Profile.Tokens.FieldOpenString;
            _strFieldClose = _targetDescriptor.Profile.Tokens.FieldCloseString;
            _strFieldSeparate = _targetDescriptor.Profile.Tokens.FieldSeparateString;

            // A single token given on one side only is used on both, so "\"" alone surrounds a
            // cell as "\"value\"".
            if ((_strFieldOpen.Length > 0) && (_strFieldClose.Length == 0))
                _strFieldClose = _strFieldOpen;

            if ((_strFieldOpen.Length == 0) && (_strFieldClose.Length > 0))
                _strFieldOpen = _strFieldClose;
            
            // The cell formatter decides, cell by cell, whether the value needs surrounding with
            // the open and close tokens.
            _fieldProcessor = new CellFormater(_targetDescriptor.Profile.Tokens, _targetDescriptor.Profile.CellSeperator);
		}

        public void Output_SkippedLines()
        {
            if (_targetDescriptor.Profile.KeepSkippedLines)
            {
                // When we used the Flat-File Loader we hold on to the 'skipped lines', so if
                // they are available, output them here.
	            if (ValueBag.GetValue<string[]>(ValueCode.LinesSkipped, null) is { } arrSkippedLines)
	            {
		            for (var cntr = 0; cntr < arrSkippedLines.Length; cntr++)
		            {
			            _textStorage.Output.Write(arrSkippedLines[cntr]);
			            _textStorage.Output.WriteLine();
		            }
	            }
            }
        }

        private void Output_Cell(string strContent)
        {
            // bNearEndOfSeperator is set by the formatter when the content needs the open and
            // close tokens around it.
            var content = _fieldProcessor.ProcessString(strContent, out var bNearEndOfSeperator);

            // If requested, surround all cells with the field-OPEN and field-CLOSE tokens
            if (_bAlwaysSurround)
                bNearEndOfSeperator = true;

            // * Output Text *
            if (bNearEndOfSeperator)
                _textStorage.Output.Write(_strFieldOpen);

            // A null or empty cell writes nothing between its tokens, so it shows as an empty
            // field.
            if (!string.IsNullOrEmpty(content))
                _textStorage.Output.Write(content);

            if (bNearEndOfSeperator)
                _textStorage.Output.Write(_strFieldClose);
		}

        private void Sink_Open(bool appendText)
        {
	        // The sink is only built once per open cycle; Resume after Suspend reopens the same one
	        // because only the final Sink_Close clears it.
	        if (_textStorage == null)
	        {
		        // Helper, if the caller has defined the string-encoding to use, we honour that request.
		        var encoding = ValueBag.GetValue(ValueCode.TextEncoding, (Encoding)null);

				// This is the mechanism that allows the caller, if they wish, to ignore the specified encoding == to force the specific encoding to be used for all text output.
		        var textEncoding = _targetDescriptor.Profile.CreateEncoding(encoding);

                var strFileName = TargetNameHelper.FileNameWithGroup(_targetDescriptor.Location, GroupName);

                switch (_targetDescriptor.Container)
		        {
			        // Only stream containers are handled; any other container leaves _textStorage
			        // null and the OutputOpen call below fails.
			        case ITargetContainerDescriptorStream targetContainer:
					{
						// In preview the text goes to an in-memory buffer instead of the
						// container, in the same encoding.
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


			// Clearing the sink after the final close makes a later Close a no-op; a suspended sink is kept for Resume.
			if (finalClose)
				_textStorage = null;
	    }
    }
}
