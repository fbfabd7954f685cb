using DataApp.Shared.Engine.Exchange.Target.Interface;
using System.IO;
using System.Text;

namespace DataApp.Shared.Engine.Exchange.Target.Sink
{
    /// <summary>
    /// Collects text in memory; the text is only available through Result after a final close.
    /// </summary>
    public class SinkText_Buffer : ISinkText
    {
        private readonly Encoding _encText;
        private readonly StringBuilder _bufferOut;

        private StringWriter _writerOut;
        private string _outputResult;

        public SinkText_Buffer(Encoding encText)
        {
            _encText    = encText;
            _bufferOut  = new StringBuilder();
        }

        /// <summary>
        /// Null until the first final close, and null again after a final close that did not
        /// succeed.
        /// </summary>
        public string Result { get { return _outputResult; } }

        public Encoding TextEncoding { get { return _encText; } }
        public TextWriter Output { get { return _writerOut; } }

        public virtual void OutputOpen(bool append)
        {
            if (_writerOut != null) return;

            // Reset buffer if we are NOT append
            if (!append) _bufferOut.Length  = 0;

            // Prep new buffer
            _writerOut  = new StringWriter(_bufferOut);
        }

        public virtual void OutputClose(bool finalClose, bool bSucessful)
        {
            if (_writerOut == null) return;

            // If this is the final closing then we need to save the result
            if (finalClose)
            {
                // Get the buffer content if we were successful... oterhwise NULL on unsucessful output
                _outputResult   = bSucessful ? _bufferOut.ToString(): null;

                // Always clear buffer on final close
                _bufferOut.Length   = 0;
            }

            _writerOut.Dispose();
            _writerOut  = null;
        }
    }
}
