/*
 * Wraps a Table as a document that has its own Guid, a region culture and a view created from the
 * table. Setting the table disposes any previous view and builds a new one with CreateSimpleView,
 * so the view always matches the current table. Disposal clears the table through the same setter.
 * The region name and culture are kept in step, and a name that cannot be resolved falls back to
 * the current culture.
 */
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Interface;
using WelmeLio.Core.Common;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

using System;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Model
{
    public class DataDocument : NotificationObject, IDocument, IDisposable
    {
        private bool _bDisposed;
        private readonly Guid _guidID;
        private Table _tableDocument;
        private View _viewDocument;
        /// <summary>
        /// Both region fields start from the current culture, so the name and the culture agree
        /// before anything is set.
        /// </summary>
        private string _strDocumentRegion = System.Globalization.CultureInfo.CurrentCulture.Name;
        private System.Globalization.CultureInfo _ciDocumentRegion = System.Globalization.CultureInfo.CurrentCulture;
        public DataDocument(Table tableDocument)
        {

            // Each instance gets a new Guid, so two documents over the same table still have
            // distinct IDs.
            _guidID = Guid.NewGuid();
            DocumentTable = tableDocument;

        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Managed cleanup runs only when called from Dispose; a call from the finalizer only sets
        /// the flag.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            if (!_bDisposed)
            {
                if (bDisposing)
                {
                    // Going through the property setter also disposes the view that was created
                    // for the table.
                    DocumentTable = null;
                }

            }
            _bDisposed = true;
        }
        protected bool _Disposed { get { return this._bDisposed; } }
        protected void _CheckDisposed()
        {
            if (_bDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
        }

        ~DataDocument()
        {
            // bDisposing is false here, so the table and view are left alone.
            Dispose(false);
        }
        #endregion


        public Guid ID
        {
            get
            {
                return _guidID;
            }
        }

        public string DocumentRegionName
        {
            get
            {
                return _strDocumentRegion;
            }
            set
            {
                // The lookup below runs only when SetAndNotify reports a change; setting the same
                // name again does nothing.
                if (SetAndNotify(ref _strDocumentRegion, value, nameof(DocumentRegionName)))
                {
                    try
                    {
                        _ciDocumentRegion = System.Globalization.CultureInfo.GetCultureInfo(value);
                    }
                    catch (System.Exception)
                    {
                        // An unknown or invalid name falls back to the current culture instead of
                        // throwing.
                        _ciDocumentRegion = System.Globalization.CultureInfo.CurrentCulture;
                    }

                    // Stores the resolved culture's name without a second notification. For
                    // example, an unresolvable name leaves the field holding the current culture's
                    // name, not the text that was set.
                    _strDocumentRegion = _ciDocumentRegion.Name;
                }
            }

        }

        public System.Globalization.CultureInfo DocumentRegion
        {
            get
            {
                return _ciDocumentRegion;
            }
        }

        public Table DocumentTable
        {
            get
            {
                return _tableDocument;
            }
            private set
            {
                // Assigning the same table is a no-op, so the existing view and its state are
                // kept.
                if (!Equals(_tableDocument, value))
                {
                    if (_viewDocument != null)
                    {
                        // The old view is disposed before the table is swapped, so no view
                        // outlives the table it came from.
                        _viewDocument.Dispose();
                        _viewDocument = null;
                    }
                    if (_tableDocument != null)
                    {
                        _tableDocument = null;
                    }

                    _tableDocument = value;
                    if (_tableDocument != null)
                    {
                        // A null table leaves DataView null.
                        _viewDocument = _tableDocument.CreateSimpleView();
                    }
                }
            }
        }

        public View DataView
        {
            get
            {
                return _viewDocument;
            }
        }
        public void SaveComplete()
        {
        }
    }
}
