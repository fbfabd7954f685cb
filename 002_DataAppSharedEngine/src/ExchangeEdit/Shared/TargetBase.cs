using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.Engine.ExchangeEdit.Shared
{
    /// <summary>
    /// Abstract base class implementing an edit target for text files loaded into memory - this class can be used to implement an HTML editable view of a CSV - JSON - XML file or EBCDIC source - after edit the content can be saved to multiple file
    /// formats. Edits are typically simple field replacement rather than complete table restructuring although the engine does support column addition and removal.
    /// </summary>
    public abstract class TargetBase : ITarget
    {
        /// <summary>
        /// Stops a second Dispose from closing the target again.
        /// </summary>
        private bool _disposedValue;
        private NameValueBagObject? _valueBag;

        /// <summary>
        /// Open the target with the provided schema - this should be the underling physical table of the source - not the schema that was transformed for the client - we want to minimise bandwith and re-write database schemas.
        /// </summary>
        /// <param name="sourceSchema">The source schema</param>
        public abstract void Open(IColumnCollection sourceSchema);

        /// <summary>
        /// Writes a row of data to the target - based on the provided source schema
        /// </summary>
        /// <param name="sourceSchema">The source/target schema</param>
        /// <param name="dataRow">The source row</param>
        public abstract void WriteRow(IColumnCollection sourceSchema, Row dataRow);

        /// <summary>
        /// Close the target - finalise the content and render it ready to write to stream (or in-memory representation if we are not streaming)
        /// </summary>
        /// <param name="bSuccessful"></param>
        public abstract void Close(bool bSuccessful);

        /// <summary>
        /// Constructs a TargetBase
        /// </summary>
        /// <param name="valueBag">Passed in value bag to get/set values within the scope of the entirety of an exchange</param>
        protected TargetBase(NameValueBagObject valueBag)
        {
            _valueBag = valueBag;
        }

        /// <summary>
        /// Disposes of the target object - closes it when disposing
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Dispose closes the target as successful; a caller that needs to report
                    // failure must call Close(false) before disposing.
                    Close(true);
                }
                _disposedValue = true;
            }
        }

        /// <summary>
        /// Finaliser - marks the target as disposed without closing it
        /// </summary>
        ~TargetBase()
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
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Culture used to read typed cell text (numbers, dates); targets set it on Open from the
        /// configuration.
        /// </summary>
        protected System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Gets the user supplied value bag to share values within the scope of an exchange
        /// </summary>
        protected NameValueBagObject ValueBag
        {
            // Created empty on first use if the constructor was given null, so derived classes
            // never see null here.
            get { return _valueBag ??= []; }
        }
    }
}
