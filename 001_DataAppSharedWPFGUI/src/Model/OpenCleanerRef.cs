/*
 * Tracks one open cleaner, identified by a file name, an embedded reference ID or neither, and
 * counts the scopes using it. ScopeEnter and ScopeExit are meant to be paired. When the count
 * falls to zero, the ref removes itself from its OpenCleanerCache and drops its cache and
 * DataCleanRules links. Dispose clears any held cleaner but throws if a scope is still open.
 */
using DataApp.Shared.Engine.DataClean;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using System;

namespace DataApp.Shared.WPFGUI.Model
{
    // Cache of open cleaner files
    //
    // Use scope to access the cleaner. Once exited the cleaner will be closed, unless is still in use
    internal class OpenCleanerRef : Interface.IOpenCleanerRef
    {
        private bool _bDisposed = false;
        private OpenCleanerCache? _cleanerCache;
        private readonly Guid? _referenceID;
        private readonly string? _fileName;

        private DataCleanRules? _dataCleaner = null;
        /// <summary>
        /// An unmatched ScopeExit from 0 goes to -1, meets the &lt;= 0 test and is reset to 0, so
        /// the count does not stay negative.
        /// </summary>
        private int _openCount = 0;

        internal OpenCleanerRef(OpenCleanerCache cleanerCache)
        {
            _cleanerCache = cleanerCache;
            _fileName = null;
            _referenceID = null;
        }

        internal OpenCleanerRef(OpenCleanerCache cleanerCache, string fileName)
        {
            _cleanerCache = cleanerCache;
            // An empty name is stored as null, so Name falls back to the reference ID.
            _fileName = string.IsNullOrEmpty(fileName) ? null : fileName;
            _referenceID = null;
        }

        internal OpenCleanerRef(OpenCleanerCache cleanerCache, Guid referenceID)
        {
            _cleanerCache = cleanerCache;
            _fileName = null;
            _referenceID = referenceID;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the first call does work, and only from Dispose; the finalizer passes false and so
        /// skips _CloseCleaner.
        /// </summary>
        protected virtual void Dispose(bool bUserCalled)
        {
            if (!this._bDisposed)
            {
                if (bUserCalled)
                {
                    _CloseCleaner();
                }
            }
            _bDisposed = true;
        }

        protected bool IsDisposed { get { return _bDisposed; } }

        protected void _CheckDisposed()
        {
            if (_bDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }
        }

        ~OpenCleanerRef()
        {
            Dispose(false);
        }

        public string Name
        {
            get
            {
                if (string.IsNullOrEmpty(_fileName))
                {
                    // With no file name and no ID, this gives an empty string.
                    return string.Format($"{_referenceID}");
                }
                else
                {
                    return _fileName;
                }
            }
        }

        public Guid? ReferenceID => _referenceID;
        public string? FileName => _fileName;
        /// <summary>
        /// True only for refs built with a Guid; file-name and blank refs report false.
        /// </summary>
        public bool IsEmbedded => _referenceID.HasValue && _fileName == null;

        internal DataCleanRules? DataCleaner
        {
            get => _dataCleaner;
            set => _dataCleaner = value;
        }

        internal int OpenCount => _openCount;

        internal void ScopeEnter()
        {
            _openCount++;
        }

        internal void ScopeExit()
        {
            _openCount--;
            if (_openCount <= 0)
            {
                // The cache link is nulled after removal, so a later exit that reaches zero again
                // does not call the cache a second time.
                _cleanerCache?._RemoveCleaner(this);

                _cleanerCache = null;
                _dataCleaner = null;
                _openCount = 0;
            }
        }

        private void _CloseCleaner()
        {
            if (_dataCleaner != null)
            {
                if (_openCount > 0)
                {
                    // Throws only when a cleaner is still held and a scope is open; with no
                    // cleaner loaded, the count is not checked.
                    throw new ApplicationException($"A '{this.GetType().Name}' is being disposed with an open instance.");
                }

                _dataCleaner = null;
            }
        }
    }
}
