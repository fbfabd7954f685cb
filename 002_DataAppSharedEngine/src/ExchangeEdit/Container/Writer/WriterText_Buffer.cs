/*
 * Collects written text in a StringBuilder through a StringWriter. When the writer is closed
 * successfully, the whole text goes to the callback given at construction. OutputOpen and
 * OutputClose bracket one session; outside a session, Output is null and WriteASCII does nothing.
 * The encoding is only reported, because the text stays as .NET strings and is never turned into
 * bytes here.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Text.TextFile;

namespace DataApp.Shared.Engine.ExchangeEdit.Container.Writer
{
    /// <summary>
    /// Write text into an in-memory buffer
    /// </summary>
    public class WriterText_Buffer : IWriterText
    {
        private readonly Encoding _encText;
        private readonly LineBreak.Format _lineSeperator;
        private readonly StringBuilder _bufferOut;
        private StringWriter _writerOut;
        private readonly Action<string> _actionResult;

        public WriterText_Buffer(Encoding encText, LineBreak.Format lineSeperator, Action<string> actionResult)
        {
            _encText = encText;
            _lineSeperator = lineSeperator;
            _actionResult = actionResult;
            _bufferOut = new StringBuilder();
        }

        public Encoding TextEncoding => _encText;

        public TextWriter Output => _writerOut;

        public virtual void OutputOpen()
        {
            if (_writerOut != null)
                return;

            // The StringWriter writes straight into _bufferOut, so WriteASCII can append to the
            // same builder without the two getting out of order.
            _writerOut = new StringWriter(_bufferOut);
            // This sets only the terminator used by WriteLine. Line breaks already inside the
            // written strings are left as they are.
            _writerOut.NewLine = LineBreak.FormatToString(_lineSeperator);
        }

        public virtual void OutputClose(bool bSucessful)
        {
            if (_writerOut == null)
                return;

            if (bSucessful)
            {
                // ToString copies the text out before the builder is cleared below, so the
                // callback receives the finished text.
                _actionResult(_bufferOut.ToString());
            }
            // The builder is cleared on every close. A session closed with false loses its text,
            // and the next OutputOpen starts empty.
            _bufferOut.Length = 0;

            _writerOut.Dispose();
            _writerOut = null;
        }

        public void WriteASCII(string textOut)
        {
            if (_writerOut == null)
                return;

            // Flush the buffer before we start to use vanilla stream
            _writerOut.Flush();
            // The text is appended unchanged. Unlike the file writers, nothing here converts it to
            // ASCII bytes.
            _bufferOut.Append(textOut);
        }
    }
}
