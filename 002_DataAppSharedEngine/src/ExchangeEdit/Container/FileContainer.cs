/*
 * Binds one fixed file path to a reader and a writer. Reading passes every argument to
 * ReaderText_File. Writing goes through WriterText_FileSafe, which writes into a numbered
 * temporary file beside the target and moves that file onto the target only when OutputClose is
 * called with true. A failed write therefore leaves any existing file unchanged.
 */
using System.Text;
using DataApp.Shared.Engine.ExchangeEdit.Container.Reader;
using DataApp.Shared.Engine.ExchangeEdit.Container.Writer;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Text.TextFile;

namespace DataApp.Shared.Engine.ExchangeEdit.Container
{
    /// <summary>
    /// Bind to a file on the native operating system.
    /// </summary>
    public class FileContainer : IContainer
    {
        private readonly string _fileName;

        public FileContainer(string fileName)
        {
            _fileName = fileName;
        }

        public string FileName => _fileName;

		public IReaderText CreateReader(Encoding encText, TextFileEncoding.EncodingSupported encodingDetectFallback, NameValueBagObject valueBag)
        {
            return new ReaderText_File(_fileName, encText, encodingDetectFallback, valueBag);
        }

        public IWriterText CreateWriter(Encoding encText, LineBreak.Format lineSeperator, bool compress, NameValueBagObject valueBag)
        {
            // WriterText_FileSafe keeps the existing target open with FileShare.None while
            // writing. Other processes cannot open it until the writer is closed.
            return new WriterText_FileSafe(_fileName, encText, lineSeperator, compress, valueBag);
        }
    }
}
