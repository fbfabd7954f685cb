using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.ExchangeEdit.Shared
{
    /// <summary>
    /// A base class implementing a read-only source - all sources must extend this class
    /// </summary>
    public abstract class SourceBase : ISource
    {
        /// <summary>
        /// Makes Dispose run only once, so Close is not called twice by Dispose.
        /// </summary>
        private bool _disposedValue;
        private readonly NameValueBagObject _valueBag;

        /// <summary>
        /// Gets the size of the source data in bytes (or characters)
        /// </summary>
        public abstract long Size { get; }

        /// <summary>
        /// Gets the position within the underlying file - allows a process to estimate progress of its read operation
        /// </summary>
        public abstract long Position { get; }

        /// <summary>
        /// Opens the schema associated within the source
        /// </summary>
        /// <returns></returns>
        public abstract ColumnCollection? OpenSchema();

        /// <summary>
        /// Fetches the raw row text as text items from the source
        /// </summary>
        /// <returns></returns>
        public abstract List<string> FetchRowText();

        /// <summary>
        /// Closes the source
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Constructs the base class
        /// </summary>
        /// <param name="valueBag">A place holder to share user values within the scope of the exchange</param>
        protected SourceBase(NameValueBagObject valueBag)
        {
            _valueBag = valueBag;
        }

        /// <summary>
        /// Disposes of the underlying resources - closes the source when disposing
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Close runs only on an explicit Dispose; from the finaliser it is skipped because the
            // readers it would close may already be finalised.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    Close();
                }
                _disposedValue = true;
            }
        }

        /// <summary>
        /// Finaliser - marks the source as disposed without closing it
        /// </summary>
        ~SourceBase()
        {
            // Do not change this code. Put clean-up code in 'Dispose(bool disposing)' method
            Dispose(disposing: false);
        }

        /// <summary>
        /// Dispose of the underlying buffers - close will be called for us...
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put clean-up code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            // Close has already run, so the finaliser has nothing left to do.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the user supplied value bag to share values within the scope of an exchange
        /// </summary>
        public NameValueBagObject ValueBag
        {
            get { return _valueBag; }
        }
    }
}
