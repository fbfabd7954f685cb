/*
 * Supplies a text reader over a resource fetched by HTTP, choosing its character encoding before
 * any text is decoded. No request is sent until Reader is first read. Open then records the
 * resource name in the shared value bag, wraps the response stream so its first bytes can be
 * examined for the encoding, and rewinds it before building a StreamReader. Dispose releases the
 * rewindable stream and the text reader; the finalizer only marks the object as disposed.
 */
using System;
using System.Net;
using System.Text;
using System.IO;

using WelmeLio.Core.WEB.Location;
using WelmeLio.Core.WEBEngine.Helper;

using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

using DataApp.Shared.Engine.Exchange.Source.Interface;
using WelmeLio.Core.WEB.Common.MIMETypes;
using WelmeLio.Core.WEB.Extensions;
using WelmeLio.Core.WEB.Shared;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.WEB.Interface;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.WEB.Helper;
using DataApp.Shared.Engine.Exchange.Constant;

namespace DataApp.Shared.Engine.Exchange.Source.SourceReader {
    public class ReaderText_Http : ITextReader {
        /// <summary>
        /// Runs once per application domain, before the first instance is created or any static
        /// member is used.
        /// </summary>
        static ReaderText_Http() {
            ConfigurationHelper.InitInternet();
        }
        private bool _bDisposed;
        /// <summary>
        /// Only parses the URL and stores the arguments; no network access happens here.
        /// </summary>
        public ReaderText_Http(string strFileName, NameValueBagObject valueBag) {
            _urlSource   = new Url(strFileName);
            _strFileName = strFileName;
            _valueBag    = valueBag;
        }
        public void Dispose() {
            this.DisposeObject(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Streams and readers are released only when called from Dispose; the finalizer path sets
        /// only the flag. Clearing _streamRead as well drops the reference to the stream wrapped by
        /// _streamRollback.
        /// </summary>
        protected virtual void DisposeObject(bool bDisposing) {
            if (!_bDisposed) {
                if (bDisposing) {
                    if (_streamRollback != null) {
                        _streamRollback.Dispose();
                        _streamRollback = null;
                        _streamRead     = null;
                    }
                    if (_textReader != null) {
                        _textReader.Dispose();
                        _textReader = null;
                    }
                }
            }
            // Set on both paths, so a second Dispose call does nothing.
            _bDisposed = true;
        }
        protected bool Disposed {
            get { return _bDisposed; }
        }
        protected void _CheckDisposed() {
            if (_bDisposed) {
                throw new ObjectDisposedException(this.GetType().FullName);
            }
        }
        ~ReaderText_Http() {
            this.DisposeObject(false);
        }
        public void Close() {
            this.Dispose();
        }
        /// <summary>
        /// The first read runs Open and caches its reader; later reads return the same instance.
        /// </summary>
        public TextReader Reader {
            get {
                if (_textReader == null) {
                    _textReader = this.Open();
                }
                return _textReader;
            }
        }
        /// <summary>
        /// Stays null until Reader has been read, because only Open assigns it.
        /// </summary>
        public Encoding EncodingDocument {
            get { return _encodingDocument; }
        }
        private readonly Url                    _urlSource;
        private readonly string                 _strFileName;
        private readonly NameValueBagObject     _valueBag;
        private HttpWebRequest                  _webRequest;
        private HttpWebResponse                 _webResponse;
        private Encoding                        _encodingDocument;
        private Stream                          _streamRead;
        private MIMEType                        _contentType;
        private StreamRollback                  _streamRollback;
        private TextReader                      _textReader;
        private TextReader Open() {
            // Create the request.
            IInternetEnvironmentService envService      = ZoneApplication.Current.Services.TryLocate<IInternetEnvironmentService>();
            // Stays 0 on the HTML path and when the value bag supplies an encoding; only
            // DetectFileEncoding changes it, and it is the offset passed to Rollback.
            int intPreambleCount    = 0;

            // Example: a name ending in "/data/report.csv" stores "report".
            _valueBag[ValueCode.SourceName] = Path.GetFileNameWithoutExtension(_strFileName);

            // When no IInternetEnvironmentService is registered, a null proxy configuration is
            // passed.
            _webRequest  = WebRequestFactory.CreateRequest(
                _urlSource,
                null,
                envService != null ? envService.ProxyConfig : null
                );
            // Blocks until the response headers arrive; HttpWebRequest raises WebException for
            // connection failures and error status codes.
            _webResponse = (HttpWebResponse)_webRequest.GetResponse();
            _contentType = MIMEType.Parse(_webResponse.ContentType);
            _streamRead  = _webResponse.GetResponseStream();
            // The response stream reads forward only, so the wrapper is what lets the detectors
            // read ahead and then return.
            _streamRollback = new StreamRollback(_streamRead);
            if (_contentType.IsHTML()) {
                // HTML content goes through HTML encoding detection with UTF-8 as the fallback; a
                // RequiredEncoding value in the bag is not consulted on this path.
                _encodingDocument = HTMLFileHelper.DetectEncoding(_streamRollback, Encoding.UTF8);
            }
            else {
                // A ValueCode.RequiredEncoding entry in the value bag overrides detection for non-HTML
                // content.
                TextFileEncoding.EncodingSupported? encodingHint = _valueBag.GetValue<TextFileEncoding.EncodingSupported?>(ValueCode.RequiredEncoding, null);
                if (!encodingHint.HasValue) {
                    // Detection runs only when the bag names no encoding; UTF-8 is the fallback,
                    // and the out value gives the preamble length.
                    encodingHint = TextFileEncoding.DetectFileEncoding(_streamRollback, TextFileEncoding.EncodingSupported.UTF8, out intPreambleCount);
                }
                _encodingDocument = TextFileEncoding.CreateEncoding(encodingHint, true);
            }
            // We have now examined the stream, so restore it back to the start of the document.
            _streamRollback.Rollback(intPreambleCount, false);

            // StreamReader disposes the stream it wraps when it is itself disposed.
            return new StreamReader(_streamRollback, _encodingDocument);
        }
    }
}
