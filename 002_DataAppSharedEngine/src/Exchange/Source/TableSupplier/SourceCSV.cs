/*
 * Reads delimited text rows from a stream container into the staging pipeline. OpenSchema builds a
 * cell parser from the descriptor's tokens and opens a text reader through the container, using
 * options placed in ValueBag. It wraps that reader in a TextDataReader and returns the header
 * names as columns. FetchRow then hands over each parsed row, and Close disposes both readers.
 */
using System.Text;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.TableReader.TabularParser;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Helper;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Interface;
using DataApp.Shared.Engine.Exchange.Constant;

namespace DataApp.Shared.Engine.Exchange.Source.TableSupplier
{
    public class SourceCSV : SourceBase
    {
        private readonly CSVSourceDescriptor _sourceDescriptor;
        
        private ITextReader _dataReader;
        private TextDataReader _csvReader;

        #region Constructor

        public SourceCSV(CSVSourceDescriptor sourceDescriptor, ILogTarget logTarget) : base(logTarget)
        {
            _sourceDescriptor = sourceDescriptor;
        }

        #endregion

        #region Overrides

        public override StageColumnCollection OpenSchema()
        {
            ICellParser parser = CellParserFactory.FromTokenSet(_sourceDescriptor.Instance.Tokens,
                _sourceDescriptor.Instance.MaxCellSize);

            // Only stream-backed containers are supported; for any other container null is
            // returned and no reader is opened, so FetchRow must not be called afterwards.
            if (_sourceDescriptor.Container is not ISourceContainerDescriptorStream containerDescriptor)
            {
                return null;
            }
            
            // Written before CreateReaderText, which receives the bag and can use these options
            // when it opens the reader.
            ValueBag[ValueCode.IncludeHeader] = _sourceDescriptor.Instance.HasHeader;
            ValueBag[ValueCode.RequiredEncoding] = _sourceDescriptor.Instance.Encoding;
                            
            _dataReader = containerDescriptor.CreateReaderText(_sourceDescriptor, ValueBag);
            
            _csvReader = new (_dataReader.Reader, parser, _sourceDescriptor.Instance.HasHeader, _sourceDescriptor.Instance.LinesToSkip);

            // Written after the readers exist, these report the encoding the document was read
            // with and how many lines the reader skipped.
            ValueBag[ValueCode.TextEncoding] = _dataReader.EncodingDocument;
            ValueBag[ValueCode.LinesSkipped] = _csvReader.SkippedLines;

            return FetchHeader();
        }
        

        public override bool FetchRow(SourceData rowData)
        {
            if (_csvReader.Read())
            {
                // Cells take the values of the row just read, and Source is cleared for every row.
                rowData.Source = null;
                rowData.Cells = _csvReader.GetValues();
                return true;
            }
            
            return false;
        }

        public override void Close()
        {
            // The parsing reader is disposed before the text reader it wraps; both are nulled, so
            // a second Close does nothing.
            _csvReader?.Dispose();
            _csvReader = null;

            _dataReader?.Dispose();
            _dataReader = null;
        }

        #endregion

        #region Private

        private StageColumnCollection FetchHeader()
        {
            StageColumnCollection columns = new ();

            for (int i = 0; i < _csvReader.Headers.Count; i++)
            {
                columns.Add(_csvReader.Headers[i].Name, null);
            }            
            
            return columns;
        }

        #endregion
    }
}
