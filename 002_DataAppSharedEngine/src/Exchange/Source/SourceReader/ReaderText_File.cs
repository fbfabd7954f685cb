/*
 * Opens a local file as text, lazily on the first read of Reader. Open takes the encoding from the
 * value bag's RequiredEncoding entry, or detects it from the file's leading bytes through a
 * StreamRollback wrapper. It then rolls the wrapper back and returns a StreamReader over it.
 * EncodingDocument stays null until that happens, and the file name without extension is stored in
 * the shared bag as SourceName.
 */
namespace DataApp.Shared.Engine.Exchange.Source.SourceReader
{
    using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
    using WelmeLio.Core.Text.TextFile;
    using static WelmeLio.Core.Text.TextFile.TextFileEncoding;
    using WelmeLio.Core.WEB.Shared;
    using System;
    using System.IO;
    using System.Text;
    using DataApp.Shared.Engine.Exchange.Constant;

    public class ReaderText_File : Interface.ITextReader
    {
        private bool _bDisposed;
        private readonly string _strFileName;
        private readonly NameValueBagObject _valueBag;
        private Encoding _encodingDocument;
        private Stream _streamRead;
        private StreamRollback _streamRollback;
        private TextReader _textReader;
        private const int BUFFER_SIZE = 65536;

        public ReaderText_File(string strFileName, NameValueBagObject valueBag)
        {
            _strFileName = strFileName;
            _valueBag = valueBag;
        }

        /// <summary>
        /// With this constructor Reader returns the supplied reader unchanged, because _textReader
        /// is already set; Open never runs, and _valueBag and EncodingDocument stay null.
        /// </summary>
        private ReaderText_File(TextReader textReader)
        {
            _textReader = textReader;
        }


        public void Dispose()
        {
            DisposeObject(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void DisposeObject(bool bDisposing)
        {
            if (!_bDisposed)
            {
                if (bDisposing)
                {
                    // _streamRead is the FileStream beneath _streamRollback and is only cleared
                    // here, not disposed separately.
                    if (_streamRollback != null)
                    {
                        _streamRollback.Dispose();
                        _streamRollback = null;
                        _streamRead = null;
                    }
                    if (_textReader != null)
                    {
                        _textReader.Dispose();
                        _textReader = null;
                    }
                }
            }
            _bDisposed = true;
        }


        protected bool Disposed => _bDisposed;

        protected void _CheckDisposed()
        {
            if (_bDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }
        ~ReaderText_File()
        {
            DisposeObject(false);
        }

        public void Close()
        {
            Dispose();
        }

        public TextReader Reader
        {
            get
            {
                _textReader ??= Open();

                return _textReader;
            }
        }
        public Encoding EncodingDocument => _encodingDocument;

        private TextReader Open()
        {
            // Read before the file is opened; SourceToken and SourceXML store the descriptor's
            // encoding here before their first Reader access.
            EncodingSupported? eEncoding = _valueBag.GetValue<EncodingSupported?>(ValueCode.RequiredEncoding);
            int nBOP = 0;
            _valueBag[ValueCode.SourceName] = Path.GetFileNameWithoutExtension(_strFileName);
            // FileShare.Read allows other readers but no writers while the file is open.
            _streamRead = new FileStream(_strFileName, FileMode.Open, FileAccess.Read, FileShare.Read, BUFFER_SIZE);
            _streamRollback = new StreamRollback(_streamRead);

            if (!eEncoding.HasValue)
            {
                eEncoding = TextFileEncoding.DetectFileEncoding(_streamRollback, EncodingSupported.Unknown, out nBOP);
            }

            _encodingDocument = TextFileEncoding.CreateEncoding(eEncoding, true);
            // nBOP is 0 when the encoding came from the bag, otherwise the count returned by
            // detection; Rollback runs on both paths before the StreamReader is created.
            _streamRollback.Rollback(nBOP);

            return new StreamReader(_streamRollback, _encodingDocument);
        }
    }
}
