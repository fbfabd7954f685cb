/*
 * Keeps a text string in memory and hands out a reader over it and a writer that stores its output
 * back into that string. CreateReader ignores its encoding, fallback and value-bag arguments.
 * CreateWriter passes on only the encoding and line break. Each reader takes the string as it
 * stands when the reader is created, so text written later is seen only by readers created
 * afterwards.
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
    /// Bind to an in-memory text buffer
    /// </summary>
    public class BufferContainer : IContainer
    {
        /// <summary>
        /// Replaced as a whole each time a writer closes successfully. It is never appended to.
        /// </summary>
        private string _bufferText;

        public BufferContainer()
        {
        }

        public BufferContainer(string bufferText)
        {
            _bufferText = bufferText;
        }

        public string BufferText
        {
            get => _bufferText;
            set => _bufferText = value;
        }

		public IReaderText CreateReader(Encoding encText, TextFileEncoding.EncodingSupported encodingDetectFallback, NameValueBagObject valueBag)
        {
            // The reader gets the current string reference. Because strings are immutable, a later
            // write does not change what an existing reader returns.
            return new ReaderText_Buffer(_bufferText);
        }

		public IWriterText CreateWriter(Encoding encText, LineBreak.Format lineSeperator, bool compress, NameValueBagObject valueBag)
        {
            return new WriterText_Buffer(encText, lineSeperator, _UpdateResult);
        }

        /// <summary>
        /// Handed to WriterText_Buffer as its result callback. It runs only when OutputClose is
        /// called with true, so an aborted write leaves the previous text in place.
        /// </summary>
        private void _UpdateResult(string output)
        {
            _bufferText = output;
        }
    }
}
