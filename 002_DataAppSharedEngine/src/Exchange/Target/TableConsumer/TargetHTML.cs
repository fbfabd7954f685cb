/*
 * Writes a table of staged rows as an HTML page through a text sink, one row per WriteRow call.
 * Open builds or reuses the sink, then writes the page head, the style block and the opening TABLE
 * tag, followed by an optional header row of TH cells. WriteRow adds a TR of TD cells, and Close
 * writes the closing TABLE tag and the page tail before the final sink close. Suspend and Resume
 * close and reopen the same sink in between without finalising it. _rowCount is shared by Open and
 * RowOpen, counts the header row as well as the data rows, and picks each row's class.
 */
using System.Net;
using System.Text;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Architecture.Logging.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Helper;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using WelmeLio.Core.Architecture.Logging.Extentions;
using DataApp.Shared.Engine.Exchange.Target.Helper;
using WelmeLio.Core.Text.TokenParser.Specialised;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using DataApp.Shared.Engine.Exchange.Constant;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    public class TargetHTML :
        TargetBase,
        ITargetInteruptable
    {
        private readonly HTMLTargetDescriptor _targetDescriptor;
        private ISinkText _textStorage = null;
        private int _rowCount = 0;
	    /// <summary>
	    /// Font name passed to the page style in OutputOpen and exposed through BodyFontName; it is
	    /// fixed at construction.
	    /// </summary>
	    private readonly string _strBodyFontName = "Calibri";

	    /// <summary>
	    /// Chooses how CellOutput writes cell text: HtmlEncoded escapes it and runs the link
	    /// processor, while DirectText writes it unchanged. HtmlEncoded is 0, the enum default.
	    /// </summary>
	    public enum CellFormat
        {
            HtmlEncoded = 0,
            DirectText = 1,
        }


        private readonly CellFormat _cellFormat;


        /// <summary>
        /// Built by OutputInitialise on each Open from the profile's line separator. OutputOpen and
        /// OutputClose take the page head, style and tail from it, so it must exist before either
        /// runs.
        /// </summary>
        private HTMLElements _hthmlElements;
        /// <summary>
        /// Shared by every cell written in HtmlEncoded format; built once with the "&lt;br/&gt;"
        /// string.
        /// </summary>
        private readonly LinkProcessor _linkProcessor = new LinkProcessor("<br/>");


        public TargetHTML(string groupName, HTMLTargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget) : base(groupName, valueBag, logTarget)
        {
            _targetDescriptor = targetDescriptor;
        }


	    public ISink Storage => _textStorage;
	    public string BodyFontName => _strBodyFontName;
	    public CellFormat DataCellFormat => _cellFormat;

		public override void Open(ITaskMonitor monitor, WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumnCollection<WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn> sourceSchema)
        {
            // The caller may ask for the column header row to be left out.
            var bAppendOutput = ValueBag.GetValue(ValueCode.IncludeHeader, true);

            LogTarget.WriteInformation("Processing '" + _targetDescriptor.Location + "'", GetType().Name, _targetDescriptor.Name);

            // Reset before any output so that the row class alternation restarts for each run.
            _rowCount = 0;
            // The sink must exist before OutputInitialise and OutputOpen, which write to it; false
            // is passed as appendText here, while Resume passes true.
            Sink_Open(false);
            OutputInitialise();
            OutputOpen();

            if (bAppendOutput)
            {
	            // * Columns *
	            // Output the Column Headers from Source
	            var intColumn = 0;
	            ColumnsOpen();
	            for (; intColumn < sourceSchema.Count; intColumn++)
	            {
		            var colSource = sourceSchema[intColumn];

		            ColumnOutput(intColumn, colSource);
	            }

	            ColumnsClose();

	            // The header counts as a row, so with headers the first data row sees _rowCount 1
	            // and gets class RE; without them it sees 0 and gets RO.
	            _rowCount++;
            }
        }

        public void Suspend()
        {
            // Leaves the table open; the output is closed without being finalised and the sink is
            // kept for Resume.
            Sink_Close(false, false);
        }

        public void Resume()
        {
	        Sink_Open(true);
        }

        public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> sourceSchema, StageRow dataRow)
        {
            var intColumn = 0;

            // * Row *
            RowOpen(monitor);

            // * Columns *
            // Cell by Cell the data from the database table
            for (; intColumn < sourceSchema.Count; intColumn++)
            {
                var colSource = sourceSchema[intColumn];
                var objValue = dataRow[colSource];

                CellOutput(intColumn, colSource, objValue);
            }

            RowClose();

            _rowCount++;
        }

        public override void Close(ITaskMonitor monitor, bool bSuccessful)
        {
            if (_textStorage == null)
                return;

            // The closing TABLE tag and the page tail come before the extra line, so that line
            // follows the whole page.
            OutputClose();

            if (bSuccessful && _targetDescriptor.Profile.AppendExtraLine)
                _textStorage.Output.WriteLine();

			Sink_Close(true, bSuccessful);

            LogTarget.WriteInformation($"{monitor.RowCount} rows processed", GetType().Name, _targetDescriptor.Name);
        }

        private void OutputInitialise()
        {
	        _hthmlElements = new HTMLElements(_targetDescriptor.Profile.LineSeperator);
		}

		private void OutputOpen()
        {
            // The page head is given the sink's text encoding, so it can only be written after
            // Sink_Open has chosen that encoding.
            _textStorage.Output.WriteLine(_hthmlElements.GetPageOpen(_textStorage.TextEncoding));

            _textStorage.Output.WriteLine(_hthmlElements.GetPageStlye(_strBodyFontName));

            _textStorage.Output.Write("\t");
            _textStorage.Output.WriteLine("<TABLE>");
        }

        private void OutputClose()
        {
	        _textStorage.Output.Write("\t");
	        _textStorage.Output.WriteLine("</TABLE>");

			_textStorage.Output.Write(_hthmlElements.GetPageClose());
		}

		private void ColumnsOpen()
        {
            _textStorage.Output.Write("\t\t");
			_textStorage.Output.WriteLine("<TR>");
        }

		private void ColumnOutput(int intColumn, IDataColumn colSource)
        {
	        _textStorage.Output.Write("\t\t\t");
			_textStorage.Output.Write("<TH>");
			// Header names are always HTML encoded, whatever the data cell format, and are written
			// straight to the output.
			WebUtility.HtmlEncode(colSource.Name, _textStorage.Output);
			_textStorage.Output.WriteLine("</TH>");
		}

		private void ColumnsClose()
        {
			_textStorage.Output.Write("\t\t");
			_textStorage.Output.WriteLine("</TR>");
		}

	    private void RowOpen(ITaskMonitor monitor)
	    {
		    _textStorage.Output.Write("\t\t");
			_textStorage.Output.Write("<TR class=\"");
		    // Even counts give RO and odd ones RE; for example, _rowCount 4 gives RO and 5 gives
		    // RE.
		    _textStorage.Output.Write((_rowCount % 2) == 0 ? "RO" : "RE");
            _textStorage.Output.WriteLine("\">");
        }

        private void CellOutput(int intColumn, IDataColumn colSource, string objValue)
        {
            var strText = objValue;

	        switch (_cellFormat)
            {
                case CellFormat.HtmlEncoded:
					// Encoding runs before the link processor, so any markup that processor adds
					// is written unescaped; swapping the two steps would escape it.
					strText = WebUtility.HtmlEncode(strText);
                    strText = _linkProcessor.ProcessString(strText);
                    break;

                // The value is written as it stands, so any markup in the data reaches the page as
                // markup.
                case CellFormat.DirectText:
	                // Nothing to do really
					break;
            }

			_textStorage.Output.Write("\t\t\t");
			_textStorage.Output.Write("<TD>");
			_textStorage.Output.Write(strText);
			_textStorage.Output.WriteLine("</TD>");
		}

		private void RowClose()
        {
			_textStorage.Output.Write("\t\t");
			_textStorage.Output.WriteLine("</TR>");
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
						// In preview mode the text goes to an in-memory buffer instead of a
						// container sink; Sink_Close hands it to SetPreviewOutput after a
						// successful final close.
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
