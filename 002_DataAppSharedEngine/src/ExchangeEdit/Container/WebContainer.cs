/*
 * Read-only container for a URL. CreateReader passes every argument to ReaderText_Web, which
 * fetches the document over HTTP and detects its encoding when none is given.
 */
using DataApp.Shared.Engine.ExchangeEdit.Container.Reader;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.WEB.Location;

namespace DataApp.Shared.Engine.ExchangeEdit.Container
{
    public class WebContainer : IContainer
    {
        private readonly string _fileURL;

        public WebContainer(string fileURL)
        {
            _fileURL = fileURL;
        }

        public string FileURL => _fileURL;

        public IReaderText CreateReader(System.Text.Encoding encText, WelmeLio.Core.Text.TextFile.TextFileEncoding.EncodingSupported encodingDetectFallback, WelmeLio.Core.Text.Serialisation.Collections.ValueBag.NameValueBagObject valueBag)
        {
            return new ReaderText_Web(_fileURL, encText, encodingDetectFallback, valueBag);
        }

        /// <summary>
        /// Writing is not supported: this returns null for any arguments, so callers must test the
        /// result before using it.
        /// </summary>
        public IWriterText CreateWriter(System.Text.Encoding encText, WelmeLio.Core.Text.Extensions.LineBreak.Format lineSeperator, bool compress, WelmeLio.Core.Text.Serialisation.Collections.ValueBag.NameValueBagObject valueBag)
        {
            return null;
        }
    }
}
