using System;
using System.IO;
using System.Net;
using System.Text;
using WelmeLio.Core.WEB.Shared;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.WEB.Common.MIMETypes;
using WelmeLio.Core.WEB.Extensions;
using WelmeLio.Core.WEB.Helper;
using WelmeLio.Core.WEB.Interface;
using WelmeLio.Core.WEB.Location;
using WelmeLio.Core.WEBEngine.Helper;

namespace DataApp.Shared.Engine.ExchangeEdit.Container.Reader
{
    /// <summary>
    /// Reads from an URL variable file
    /// </summary>
	public class ReaderText_Web : IReaderText
    {
        /// <summary>
        /// The detection fallback defaults to ASCII but is overwritten by the public constructor.
        /// </summary>
        private bool _bDisposed = false;
        private readonly TextFileEncoding.EncodingSupported _encodingDetectFallback = TextFileEncoding.EncodingSupported.Ascii;
        private readonly Url _urlSource;
        private readonly NameValueBagObject _valueBag;
        private Encoding _encodingDocument;
        private string _encodingHeader;
        private HttpWebRequest _webRequest;
        private HttpWebResponse _webResponse;
        private Stream _streamRead;
        private MIMEType _contentType;
        private StreamRollback _streamRollback;
        private TextReader _textReader;
        private const int BUFFER_SIZE = 64 * 1024;

        public ReaderText_Web(string strFileURL, Encoding encText, TextFileEncoding.EncodingSupported encodingDetectFallback, NameValueBagObject valueBag)
        {
            _urlSource = new Url(strFileURL);
            _encodingDocument = encText;
            _encodingDetectFallback = encodingDetectFallback;
            _valueBag = valueBag;
        }

        /// <summary>
        /// Constructor for .Open() to call as an inline construction
        /// </summary>
        /// <param name="textReader">Pre-built text reader</param>
        private ReaderText_Web(TextReader textReader)
        {
            _textReader = textReader;
        }

        /// <summary>
        /// Runs once per type, before the first web reader is created.
        /// </summary>
        static ReaderText_Web()
        {
            // Connect to interwebs
            ConfigurationHelper.InitInternet();
        }

        /// <summary>
        /// Free/release unmanaged resources
        /// </summary>
        public void Dispose()
        {
            DisposeObject(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of the contents
        /// </summary>
        /// <param name="bDisposing"></param>
        protected virtual void DisposeObject(bool bDisposing)
        {
            if (!_bDisposed)
            {
                if (bDisposing)
                {
                    // Get rid of managed resources
                    if (_streamRollback != null)
                    {
                        _streamRollback.Dispose();
                        _streamRollback = null;
                        // The rollback stream owns the response stream, so disposing it here too
                        // would be a double dispose.
                        _streamRead = null; // disposed by 'rollback stream'
                    }

                    if (_textReader != null)
                    {
                        _textReader.Dispose();
                        _textReader = null;
                    }
                }
            }
            // This is set even during finalisation, which makes later dispose calls do nothing.
            _bDisposed = true;
        }


        /// <summary>
        /// Used to check live object exists, before issuing command
        /// - should be private to the class, but can be changed to 'protected' to be
        ///   used in derived classes.
        /// </summary>
        protected bool Disposed { get { return _bDisposed; } }

        /// <summary>
        /// Used to check live object exists, before issuing command
        /// - should be private to the class, but can be changed to 'protected' to be
        ///   used in derived classes.
        /// </summary>
        protected void _CheckDisposed()
        {
            if (_bDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        /// <summary>
        /// The finalizer releases nothing itself because managed objects may already have been
        /// collected.
        /// </summary>
        ~ReaderText_Web()
        {
            DisposeObject(false);
        }

        public TextReader Reader => _textReader;

        public MIMEType ContentType => _contentType;

        /// <summary>
        /// Size, position and compression are unknown for a web response, so they are null.
        /// </summary>
        public bool? Compressed => null;

        /// <summary>
        /// Get the encoding selected by the previous query
        /// </summary>
        public Encoding EncodingDocument => _encodingDocument;

        /// <summary>
        /// Get the encoding written at the start of the document, usually XML
        /// </summary>
        public string EncodingHeader => _encodingHeader;

        public long? Size => null;

        public long? Position => null;

        /// <summary>
        /// Open the file for read operations
        /// </summary>
        /// <param name="postOpenProcess">
        /// Perform your own 'streaming' operations on the stream to do significant query's/parsing on the stream. The implementation will make best attempt to rollback the stream to idendify its encoding
        /// </param>
        public void Open(Action<TextReader> postOpenProcess = null)
        {
            // Opening twice keeps the first reader.
            if (_textReader != null)
                return;

            // Use zone type to fetch optional proxy variable
            IInternetEnvironmentService service = ZoneApplication.Current.Services.TryLocate<IInternetEnvironmentService>();

            int nSkipPostEncodingHeader = 0;

            // Make the web call
            _webRequest = WebRequestFactory.CreateRequest(_urlSource, null, service?.ProxyConfig);
            // A non-success HTTP status makes GetResponse throw a WebException, so Open fails
            // before any stream is created.
            _webResponse = (HttpWebResponse)_webRequest.GetResponse();
            _contentType = MIMEType.Parse(_webResponse.ContentType);
            // Take response stream
            _streamRead = _webResponse.GetResponseStream();
            // the rollback constructor takes ownership of the stream
            _streamRollback = new StreamRollback(_streamRead);

            // An explicit encoding skips detection, so the skip count stays 0 and any byte order
            // mark is left for StreamReader.
            if (_encodingDocument == null)
            {
                if (_contentType.IsHTML())
                {
                    _encodingDocument = HTMLFileHelper.DetectEncoding(_streamRollback, Encoding.UTF8);
                }
                else
                {
                    var encodingSupported = TextFileEncoding.DetectFileEncoding(_streamRollback, _encodingDetectFallback, out var nEncoding, out var strEncoding);
                    _encodingDocument = TextFileEncoding.CreateEncoding(encodingSupported, true);
                    if (String.IsNullOrEmpty(strEncoding))
                    {
                        // With no declared name, the detector's count is used as the number of
                        // bytes to skip, for example a UTF-8 byte order mark.
                        nSkipPostEncodingHeader = nEncoding;
                    }
                    else
                    {
                        _encodingHeader = strEncoding;
                        // A declared encoding header is skipped together with one extra following
                        // character.
                        nSkipPostEncodingHeader = (strEncoding.Length + 1);
                    }
                }
            }

            // Service call to peek into document before committing 
            // to real encoding direction
            if (postOpenProcess != null)
            {
                // Roll back the stream so the encoding gets analysed
                _streamRollback.Rollback(nSkipPostEncodingHeader, true);
                // detectEncodingFromByteOrderMarks is false because the prefix has already been
                // chosen and skipped. leaveOpen keeps the rollback stream usable for the main
                // reader.
                using (StreamReader streamAnalyse = new StreamReader(_streamRollback,
                    _encodingDocument, false, BUFFER_SIZE, true))
                {
                    postOpenProcess(streamAnalyse);
                }
            }

            // The final rollback passes false, unlike the analysis pass. The main reader starts
            // again just after the skipped prefix.
            _streamRollback.Rollback(nSkipPostEncodingHeader, false);
            _textReader = new StreamReader(_streamRollback,
                _encodingDocument, false, BUFFER_SIZE, true);
        }

        /// <summary>
        /// Close the stream for read operations - perf method for conserving limited resource web drops
        /// </summary>
        public void Close()
        {
            // Closing disposes the reader, so it cannot be reopened after a close.
            Dispose();
        }
    }
}
