/*
 * Opens a file for text reading. It detects gzip compression and, when no encoding is supplied,
 * the text encoding, then exposes a StreamReader positioned past any encoding prefix. Open builds
 * a chain of streams: the file stream, a rollback wrapper for the compression check, an optional
 * GZip decompressor, and a second rollback wrapper for encoding detection and the optional
 * pre-read callback. Each detection step reads ahead and is undone by rolling back, so every
 * reader starts from the same byte. Dispose tears the chain down from the text reader outward.
 */
using WelmeLio.Core.IO.Helper;
using WelmeLio.Core.WEB.Common.MIMETypes;
using WelmeLio.Core.WEB.Shared;
using System;
using System.Data.SqlTypes;
using System.IO;
using System.Text;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Text.TextFile;

namespace DataApp.Shared.Engine.ExchangeEdit.Container.Reader
{
    public class ReaderText_File : Interface.IReaderText, IDisposable
    {
        private bool _bDisposed = false;

        //Constructor parameters
        private readonly string _strFileName;
        /// <summary>
        /// Initialised to UTF8, but the public constructor replaces it; only the private
        /// constructor leaves this value in place.
        /// </summary>
        private readonly TextFileEncoding.EncodingSupported _encodingDetectFallback
             = TextFileEncoding.EncodingSupported.UTF8;

        //Attributes
        private readonly NameValueBagObject _valueBag;
        private bool _compressed;
        private Encoding _encodingDocument;
        private string _encodingHeader;
        private Stream _streamFile;
        private StreamRollback _streamRollbackFile;
        private Stream _streamCompressed;
        private Stream _streamRead;
        private StreamRollback _streamRollbackText;
        private TextReader _textReader;
        private MIMEType _contentType;

        //Constants
        private const int BUFFER_SIZE = 65536;

        //
        // Constructor
        //
        public ReaderText_File(
            string strFileName,
            Encoding encText,
            TextFileEncoding.EncodingSupported encodingDetectFallback,
            NameValueBagObject valueBag
            )
        {
            this._strFileName = strFileName;
            this._encodingDocument = encText;
            this._encodingDetectFallback = encodingDetectFallback;
            this._valueBag = valueBag;
        }

        /// <summary>
        /// Wraps an existing TextReader; because _textReader is already set, Open returns at once
        /// and no file or stream fields are created.
        /// </summary>
        private ReaderText_File(TextReader textReader)
        {
            this._textReader = textReader;
        }

        //
        // Disposable
        //
        public void Dispose()
        {
            DisposeObject(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the objects in the reverse of the order Open creates them, text reader first
        /// and file stream last; when called from the finalizer, it only sets the flag.
        /// </summary>
        protected virtual void DisposeObject(bool bDisposing)
        {
            if (!this._bDisposed)
            {
                if (bDisposing)
                {
                    if (_textReader != null)
                    {
                        _textReader.Dispose();
                        _textReader = null;
                    }
                    if (_streamRollbackText != null)
                    {
                        _streamRollbackText.Dispose();
                        _streamRollbackText = null;
                    }
                    if (_streamCompressed != null)
                    {
                        _streamCompressed.Dispose();
                        _streamCompressed = null;
                    }
                    if (_streamRollbackFile != null)
                    {
                        _streamRollbackFile.Dispose();
                        _streamRollbackFile = null;
                    }
                    if (_streamFile != null)
                    {
                        _streamFile.Dispose();
                        _streamFile = null;
                    }
                }
            }
            // Set outside the check, so repeated calls do nothing more and Disposed reports true
            // afterwards.
            _bDisposed = true;
        }

        protected bool Disposed
        {
            get
            {
                return this._bDisposed;
            }
        }

        protected void _CheckDisposed()
        {
            if (this._bDisposed)
            {
                throw new ObjectDisposedException(base.GetType().FullName);
            }
        }

        ~ReaderText_File()
        {
            this.DisposeObject(false);
        }

        //
        // Properties
        //
        public TextReader Reader
        {
            get
            {
                return _textReader;
            }
        }

        public MIMEType ContentType
        {
            get
            {
                return this._contentType;
            }
        }

        /// <summary>
        /// Returns false rather than null before Open, because the backing field is a plain bool.
        /// </summary>
        public bool? Compressed
        {
            get
            {
                return _compressed;
            }
        }

        public Encoding EncodingDocument
        {
            get
            {
                return this._encodingDocument;
            }
        }

        public string EncodingHeader
        {
            get
            {
                return this._encodingHeader;
            }
        }

        /// <summary>
        /// Measured on the file-level stream, so for a gzip file this is the compressed length; it
        /// is null before Open.
        /// </summary>
        public long? Size
        {
            get
            {
                if (this._streamRollbackFile == null)
                {
                    return null;
                }
                return this._streamRollbackFile.Length;
            }
        }

        /// <summary>
        /// Also taken from the file-level stream; the StreamReader buffers ahead, so this position
        /// runs ahead of the text already returned.
        /// </summary>
        public long? Position
        {
            get
            {
                if (this._streamRollbackFile == null)
                {
                    return null;
                }
                return this._streamRollbackFile.Position;
            }
        }

         //
        // Methods
        //
        public void Open(
            Action<TextReader> postOpenProcess = null
            )
        {
            //Exit if already open
            if (_textReader != null)
            {
                return;
            }

            //
            // Determine encoding
            // 
            int nByteCount = 0;
            // nByteCount stays 0 when the caller supplied an encoding; otherwise it becomes the
            // number of leading bytes to skip. The file is opened read-only, other readers are
            // allowed, and the buffer is BUFFER_SIZE bytes.
            _streamFile = new FileStream(
                this._strFileName,
                FileMode.Open,
                FileAccess.Read,
                FileShare.Read,
                BUFFER_SIZE);
            // This rollback wrapper lets the gzip check read the first bytes and then return to
            // position 0.
            this._streamRollbackFile = new StreamRollback(_streamFile);

            this._compressed = CompressionHelper.IsPossiblyGZippedStream(this._streamRollbackFile);
            this._streamRollbackFile.Rollback(0, false);     //start at beginning

            // A compressed file is read through a GZipStream over the rollback wrapper, and its
            // MIME type is looked up from the file name with the compressed extension removed.
            if (this._compressed)
            {
                this._streamCompressed = new System.IO.Compression.GZipStream(
                    _streamRollbackFile,
                    System.IO.Compression.CompressionMode.Decompress);

                this._streamRead = _streamCompressed;
                _contentType = MIMETypeHelper.FromFileName(
                    CompressionHelper.RemoveCompressedExtension(this._strFileName));
            }
            else
            {
                this._streamRead = _streamRollbackFile;
                _contentType = MIMETypeHelper.FromFileName(this._strFileName);
            }

            // A second rollback wrapper sits above the decompressed or raw stream, so encoding
            // detection and the callback can read ahead and then be undone.
            this._streamRollbackText = new StreamRollback(_streamRead);


            // Reset before detection; it is set again only when detection reports an encoding
            // name.
            this._encodingHeader = null;
            if (_encodingDocument == null)
            {
                int nEncodingStartOffset = 0;

                //Get encoding from text buffer (and detect when none is found)
                string strDetectEncdoingFileName = null;
                TextFileEncoding.EncodingSupported? encodingSupported
                    = TextFileEncoding.DetectFileEncoding(
                        _streamRollbackText,
                        this._encodingDetectFallback,
                        out nEncodingStartOffset,
                        out strDetectEncdoingFileName);
                // The detected supported encoding becomes the document encoding that every
                // StreamReader below uses.
                this._encodingDocument = TextFileEncoding.CreateEncoding(
                    encodingSupported,
                    true);

                // With no name found, the skip is the start offset that detection reported; with a
                // name, the skip is the name's length plus one, so a five-character name gives
                // nByteCount 6.
                if (String.IsNullOrEmpty(strDetectEncdoingFileName))
                {
                    nByteCount = nEncodingStartOffset;
                }
                else
                {
                    this._encodingHeader = strDetectEncdoingFileName;
                    nByteCount = strDetectEncdoingFileName.Length + 1; // +1 for the : character
                }
            }

            //
            // Process until text can be read
            //
            if (postOpenProcess != null)
            {
                // The callback's reader starts at the skip point and is created with leaveOpen
                // true, so disposing it at the end of the using block leaves the stream chain
                // intact.
                this._streamRollbackText.Rollback(nByteCount, true);

                using (StreamReader srChecksum = new StreamReader(
                    this._streamRollbackText,
                    this._encodingDocument,
                    false,
                    BUFFER_SIZE,
                    true))
                {

                    postOpenProcess(srChecksum);
                }
            }
            // Rolling back again undoes whatever the callback consumed, so the main reader starts
            // at the same byte whether or not a callback ran.
            this._streamRollbackText.Rollback(nByteCount, false);    //start at beginning

            // Byte-order-mark detection is off, so the chosen encoding is used as it is; leaveOpen
            // is true, so DisposeObject releases the streams rather than this reader.
            this._textReader = new StreamReader(
                this._streamRollbackText,
                this._encodingDocument,
                false,
                BUFFER_SIZE,
                true);
        }

        public void Close()
        {
            Dispose();
        }
    }
}
