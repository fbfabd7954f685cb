/*
 * Extracts rows from a table element in an HTML document read from a stream container. OpenSchema
 * describes which table to take, opens a text reader through the container, wraps it in an
 * HTMLDataReader and returns the header names. FetchRow copies each row's cell values into a
 * reused buffer, and Close disposes the HTML reader before the text reader it reads from.
 */
using System.Collections.Generic;
using System.Text;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.TableReader.HTMLTableReader;
using WelmeLio.Core.WEB.Markup.HTML.Common;
using WelmeLio.Core.WEB.Markup.HTML.Constant;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Constant;

namespace DataApp.Shared.Engine.Exchange.Source.TableSupplier
{
    public class SourceHTML : SourceBase
    {
        private readonly HTMLSourceDescriptor _sourceDescriptor;

        private ITextReader _dataReader;
        private HTMLDataReader _htmlReader;
        private readonly List<string> _rowBuffer = new ();

        public SourceHTML(HTMLSourceDescriptor sourceDescriptor, ILogTarget logTarget) : base(logTarget)
        {
            _sourceDescriptor = sourceDescriptor;
        }

        public override StageColumnCollection OpenSchema()
        {
            if (_sourceDescriptor.Container is not ISourceContainerDescriptorStream containerDescriptor)
            {
                return null;
            }

            // Identifies the target table tag by the descriptor's element index, attribute name
            // and attribute value.
            ElementIdentifier target = new (TagID._table)
            {
                ElementIndex = _sourceDescriptor.Instance.ElementIndex,
                AttributeName = _sourceDescriptor.Instance.AttributeName,
                AttributeValue = _sourceDescriptor.Instance.AttributeValue
            };

            // Set before CreateReaderText so the container can open the reader with them;
            // TextEncoding is read back from the reader afterwards.
            ValueBag[ValueCode.IncludeHeader] = _sourceDescriptor.Instance.HasHeader;
            ValueBag[ValueCode.RequiredEncoding] = _sourceDescriptor.Instance.Encoding;
            
            _dataReader = containerDescriptor.CreateReaderText(_sourceDescriptor, ValueBag);
            
            _htmlReader = new (_dataReader.Reader, target, _sourceDescriptor.Instance.HasHeader);
            ValueBag[ValueCode.TextEncoding] = _dataReader.EncodingDocument;

            return FetchHeader();
        }
        
        #region Overrides

        public override bool FetchRow(SourceData rowData)
        {
            if (_htmlReader.Read())
            {
                // The same list is cleared and refilled for every row, and rowData.Cells points to
                // it. A caller must therefore use or copy the cells before the next FetchRow.
                _rowBuffer.Clear();
                
                _htmlReader.GetValues(_rowBuffer);
                
                rowData.Source = null;
                rowData.Cells = _rowBuffer;
                return true;
            }
            
            return false;
        }

        public override void Close()
        {
            _htmlReader?.Dispose();
            _htmlReader = null;

            _dataReader?.Dispose();
            _dataReader = null;
        }

        #endregion

        #region Private

        public StageColumnCollection FetchHeader()
        {
            StageColumnCollection columns = new ();
            
            // Returns an empty collection, not an error, when there is no reader or the reader
            // exposes no headers.
            if (_htmlReader?.Headers != null)
            {
                for (int i = 0; i < _htmlReader.Headers.Count; i++)
                {
                    columns.Add(_htmlReader.Headers[i].Name, null);
                }
            }
            
            return columns;
        }

        #endregion
    }
}
