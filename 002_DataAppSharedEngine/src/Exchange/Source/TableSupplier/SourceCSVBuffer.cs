/*
 * Parses CSV held in memory as a string, not read from a stream container. The descriptor's
 * SourceText is wrapped in a StringReader and handed to a TextDataReader. After OpenSchema returns
 * the header columns, FetchRow yields one parsed row per call until the text runs out, and Close
 * releases both readers.
 */
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.TableReader.TabularParser;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Helper;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Interface;
using System.IO;
using DataApp.Shared.Engine.Exchange.Constant;

namespace DataApp.Shared.Engine.Exchange.Source.TableSupplier
{
    public class SourceCSVBuffer : SourceBase
    {
        private readonly CSVSourceBufferDescriptor _sourceDescriptor;

        private TextReader _textReader;
        private TextDataReader _csvReader;

        #region Constructor

        public SourceCSVBuffer(CSVSourceBufferDescriptor sourceDescriptor, ILogTarget logTarget) : base(logTarget)
        {
            _sourceDescriptor = sourceDescriptor;
        }

        #endregion

        #region Overrides

        public override StageColumnCollection OpenSchema()
        {
            // Unlike the stream source, the parser gets only the tokens, with no maximum cell size
            // argument. No encoding or skipped-line count is recorded, because the input is
            // already a string.
            ICellParser parser = CellParserFactory.FromTokenSet(_sourceDescriptor.Instance.Tokens);

            ValueBag[ValueCode.IncludeHeader] = _sourceDescriptor.Instance.HasHeader;
                                
            _textReader = new System.IO.StringReader(_sourceDescriptor.SourceText);
            
            // HasHeader is passed on to the reader, which supplies the Headers list that
            // FetchHeader turns into columns.
            _csvReader = new (_textReader, parser, _sourceDescriptor.Instance.HasHeader);
            
            return FetchHeader();
        }
        
        public override bool FetchRow(SourceData rowData)
        {
            if (_csvReader.Read())
            {
                rowData.Source = null;
                rowData.Cells = _csvReader.GetValues();
                return true;
            }
            
            return false;
        }

        public override void Close()
        {
            _csvReader?.Dispose();
            _csvReader = null;

            _textReader?.Dispose();
            _textReader = null;
        }

        #endregion

        #region Private

        public StageColumnCollection FetchHeader()
        {
            StageColumnCollection columns = new ();

            // Each column gets only its header name; the second argument to Add is left null.
            for (int i = 0; i < _csvReader.Headers.Count; i++)
            {
                columns.Add(_csvReader.Headers[i].Name, null);
            }            
            
            return columns;
        }

        #endregion
    }
}
