using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using WelmeLio.Core.ActionUndoStructure;
using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.Common;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

using System;
using System.Globalization;

using InterfaceBase = DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface.IDocument;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Model
{
    /// <summary>
    /// Owns a table, a single view created from it, and an undo history that is cleared whenever
    /// the table is replaced, so undo actions never outlive the table they were recorded against.
    /// </summary>
    public class DataDocument : NotificationObject, InterfaceBase, IDisposable
    {
        #region Fields
        // Are we disposed.
        private bool _bDisposed;

        // Our internal ID.
        private Guid _guidID;

        // The configuration datasource used to build the document.
        private IConfiguration _configuration;

        // The actual data managed by the document.
        private Table _tableDocument;

        // Our data view.
        private View _viewDocument;

        // The managed undo/redo stack for the document.
        private readonly ActionUndoBroker _actionUndoBroker;

        // Our current undo/redo container that is receiving undo/redo actions.
        private IActionContainer _currentUndoContainer;

        // The culture name for this document.
        private string _strDocumentRegion = CultureInfo.CurrentCulture.Name;

        // The culture for this document.
        private CultureInfo _ciDocumentRegion = CultureInfo.CurrentCulture;
        #endregion
        #region Constructor
        /// <summary>
        /// Constructs an instance of the DataDocument class.
        /// </summary>
        /// <param name="tableDocument">The document to manage,</param>
        public DataDocument(Table tableDocument)
        {
            // Each instance gets a fresh identifier, so two documents over the same table still
            // compare as distinct by ID.
            _guidID = Guid.NewGuid();
            _actionUndoBroker = new ActionUndoBroker();
            // New actions go to the broker's undo stack until another container is chosen.
            _currentUndoContainer = _actionUndoBroker.UndoStack;
            // Assigned through the property so the view is built and the undo history cleared
            // exactly as on any later table change.
            DocumentTable = tableDocument;
        }
        #endregion
        #region IDisposable
        /// <summary>
        /// Exposed IDisposable interface method.
        /// </summary>
        public void Dispose()
        {
            // Finalization is suppressed because the managed cleanup has already run and the
            // finalizer would only repeat the flag update.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Internal Dispose operator.
        /// </summary>
        /// <param name="bDisposing">true if called from user code, else false.</param>
        protected virtual void Dispose(bool bDisposing)
        {
            // Repeated calls do nothing beyond setting the flag again.
            if(!_bDisposed)
            {
                if(bDisposing)
                {
                    // Assigning null through the property disposes the view and clears the undo
                    // history; this is skipped on the finalizer path, where those objects may
                    // already have been collected.
                    DocumentTable = null;
                }
            }
            _bDisposed = true;
        }
        /// <summary>
        /// Gets a value indicating if this instance has been disposed.
        /// </summary>
        protected bool _Disposed => _bDisposed;
        /// <summary>
        /// Throws an exception the object has been disposed.
        /// </summary>
        protected void _CheckDisposed()
        {
            if(_bDisposed)
            {
                // The message carries the runtime type name, so a derived class reports its own
                // name.
                throw new ObjectDisposedException(GetType().Name);
            }
        }
        /// <summary>
        /// Destructor (finalizer) implementation
        /// </summary>
        ~DataDocument()
        {
            // Passes false so the finalizer never touches other managed objects.
            Dispose(false);
        }
        #endregion
        #region IDocument
        /// <summary>
        /// Gets the internal unique identifier for this object.
        /// </summary>
        public Guid ID => _guidID;

        /// <summary>
        /// Stores and contains the current document region if it is overridden
        /// to be not the current culture.
        /// This property does some basic validation and maintenance.
        /// </summary>
        public string DocumentRegionName
        {
            get
            {
                // Return the raw value.
                return _strDocumentRegion;
            }
            set
            {
                // Trigger changed if needed.
                if(SetAndNotify(ref _strDocumentRegion, value))
                {
                    // Attempt to grab the culture matching the specified name or attempt
                    // to default back to the current culture on a failure.
                    try
                    {
                        // An unknown or malformed name makes this throw; a null value also ends up
                        // in the fallback below.
                        _ciDocumentRegion = CultureInfo.GetCultureInfo(value);
                    }
                    catch(Exception)
                    {
                        // Any failure falls back to the current culture rather than leaving the
                        // previous culture in place.
                        _ciDocumentRegion = CultureInfo.CurrentCulture;
                    }

                    // Re-load the actual culture name in case our current one is invalid.
                    _strDocumentRegion = _ciDocumentRegion.Name;
                }
            }
        }
        /// <summary>
        /// Gets the actual culture for this document.
        /// </summary>
        public CultureInfo DocumentRegion => _ciDocumentRegion;
        /// <summary>
        /// Gets and sets the configuration instance.
        /// </summary>
        public IConfiguration Configuration
        {
            get => _configuration;
            private set
            {
                // Equal references or values raise no notification.
                if (!Equals(_configuration, value))
                {
                    _configuration = value;
                    RaisePropertyChanged(nameof(Configuration));
                }
            }
        }
        /// <summary>
        /// The current table document for this instance.
        /// </summary>
        public Table DocumentTable
        {
            get => _tableDocument;
            private set
            {
                // Assigning the same table again keeps the existing view and undo history.
                if (!Equals(_tableDocument, value))
                {
                    if (_viewDocument != null)
                    {
                        // The old view is disposed before the table reference changes, so it never
                        // survives its own table.
                        _viewDocument.Dispose();
                        _viewDocument = null;
                    }

                    if (_tableDocument != null)
                    {
                        _tableDocument = null;
                    }

                    // Cleared even when the new value is null, so undo steps from the old table
                    // are never applied to another.
                    _actionUndoBroker.Clear();
                    _tableDocument = value;
                    if (_tableDocument != null)
                    {
                        // With a null table the view stays null, and consumers must handle a
                        // missing DataView.
                        _viewDocument = _tableDocument.CreateSimpleView();
                    }
                }
            }
        }
        /// <summary>
        /// The current data view for this document.
        /// </summary>
        public View DataView => _viewDocument;
        /// <summary>
        /// The undo/redo system for the document.
        /// </summary>
        public ActionUndoBroker UndoBroker => _actionUndoBroker;
        /// <summary>
        /// Called to request if the document has any unsaved changes.
        /// </summary>
        /// <returns>true if there are unsaved changes, else false.</returns>
        public bool HasChanged()
        {
            // Changes are judged against the undo stack position marked at the last save; undoing
            // back to that point reads as unchanged.
            return !_actionUndoBroker.UndoStack.AtStorageMarker();
        }
        /// <summary>
        /// Called to mark that the document has been saved.
        /// </summary>
        public void SaveComplete()
        {
            // Marks the current undo position; a later undo or redo moves away from it and counts
            // as a change again.
            _actionUndoBroker.UndoStack.SetStorageMarker();
        }
        #endregion
    }
}
