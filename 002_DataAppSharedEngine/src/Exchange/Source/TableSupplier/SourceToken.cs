/*
 * Reads delimited text as rows, using a cell parser built from the descriptor's token set.
 * OpenSchema stores header and encoding settings in the shared value bag, asks the stream
 * container for a text reader and wraps it in TextDataReader. It returns one column per header
 * name. FetchRow then pulls one parsed row per call until the reader is exhausted, and Close
 * disposes the parser before the text reader.
 */
namespace DataApp.Shared.Engine.Exchange.Source.TableSupplier
{
    using Descriptor;
    using Interface;
    using WelmeLio.Core.Architecture.Logging.Interface;
    using WelmeLio.Core.Text.Serialisation;
    using WelmeLio.Core.TextTable.Storage.Shared.Storage;
    using WelmeLio.Core.TextTable.TableReader.TabularParser;
    using WelmeLio.Core.TextTable.TableReader.TabularParser.Helper;
    using System.Text;
    using DataColumn = WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn;
    using DataApp.Shared.Engine.Exchange.Constant;

    public class SourceToken : SourceBase
    {
        private readonly TokenSourceDescriptor _sourceDescriptor;
        private ITextReader _dataReader;
        private TextDataReader _csvReader;

        public SourceToken(TokenSourceDescriptor sourceDescriptor, ILogTarget logTarget)
            : base(logTarget)
        {
            _sourceDescriptor = sourceDescriptor;
        }
        public override Stage.StageColumnCollection OpenSchema()
        {
            WelmeLio.Core.TextTable.TableReader.TabularParser.Interface.ICellParser cellParser = CellParserFactory.FromTokenSet(_sourceDescriptor.Instance.Tokens);

            // Containers that are not stream-based yield null and leave both readers unset, so
            // FetchRow must not be called after a null schema.
            if (_sourceDescriptor.Container is not ISourceContainerDescriptorStream streamSource)
            {
                return null;
            }

            ValueBag[ValueCode.IncludeHeader] = _sourceDescriptor.Instance.HasHeader;
            // Set before CreateReaderText so the text reader's Open, run on the first Reader
            // access below, finds the required encoding.
            ValueBag[ValueCode.RequiredEncoding] = _sourceDescriptor.Instance.Encoding;
            _dataReader = streamSource.CreateReaderText(_sourceDescriptor, ValueBag);

            _csvReader = new TextDataReader(_dataReader.Reader, cellParser, _sourceDescriptor.Instance.HasHeader);

            // Read only after _dataReader.Reader was accessed above, since that access is what
            // opens the source and fixes its encoding.
            ValueBag[ValueCode.TextEncoding] = _dataReader.EncodingDocument;
            return FetchHeader();
        }
        public override bool FetchRow(Model.SourceData rowData)
        {
            if (_csvReader.Read())
            {
                rowData.Source = null;
                rowData.Cells = _csvReader.GetValues();
                return true;
            }

            // Unlike the buffer source, this leaves rowData untouched when no row remains.
            return false;
        }
        public override void Close()
        {
            if (_csvReader != null)
            {
                _csvReader.Dispose();
                _csvReader = null;
            }
            if (_dataReader != null)
            {
                _dataReader.Dispose();
                _dataReader = null;
            }
        }

        public Stage.StageColumnCollection FetchHeader()
        {
            Stage.StageColumnCollection stageColumns = [];

            // Each header becomes a column keyed by its name, in header order.
            for (int nColIndex = 0; nColIndex < _csvReader.Headers.Count; nColIndex++)
            {
                stageColumns.Add(_csvReader.Headers[nColIndex].Name, null);
            }
            return stageColumns;
        }
    }
}
