/*
 * Holds one open cleaner instance together with the key it was opened under, either a file name or
 * an embedded reference ID, and counts the handles using it. Handles call ScopeEnter and
 * ScopeExit. When the count falls to zero, the entry removes itself from its cache and drops both
 * the cache and the cleaner. Replacing the cleaner with a different object raises
 * CleanerInstanceChanged, which handles use to count instance swaps.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.WPFGUI.Model.Interface;
using System;


namespace DataApp.Shared.WPFGUI.Model
{
    internal class OpenCleanerCacheEntry : IOpenCleanerCacheEntry, IDisposable
    {
        #region Fields
        private bool _bDisposed = false;

        private OpenCleanerCache _cleanerCache;
        private readonly Guid? _referenceID;
        private readonly string _fileName;
        private DataCleanRules _dataCleaner = null;
        private int _openCount = 0;
        #endregion 

        #region Constructor
        internal OpenCleanerCacheEntry(OpenCleanerCache cleanerCache)
        {
            _cleanerCache = cleanerCache;
            _fileName = null;
            _referenceID = null;
        }
        internal OpenCleanerCacheEntry(OpenCleanerCache cleanerCache, string fileName)
        {
            _cleanerCache = cleanerCache;
            // An empty file name is stored as null, so it behaves like no name in Name and
            // IsEmbedded.
            _fileName = string.IsNullOrEmpty(fileName) ? null : fileName;
            _referenceID = null;
        }
        internal OpenCleanerCacheEntry(OpenCleanerCache cleanerCache, Guid referenceID)
		{
			_cleanerCache = cleanerCache;
            _fileName = null;
            _referenceID = referenceID;
        }
        #endregion 

        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Dispose(false) from the finalizer releases nothing; the flag is set either way, so a
        /// later Dispose does no work.
        /// </summary>
        protected virtual void Dispose(bool bUserCalled)
        {
            if (!_bDisposed)
            {
                if (bUserCalled)
                {
                    // dispose managed objects:
                    _CloseCleaner();
                }
            }// end if(!_bDisposed)
            _bDisposed = true;
        }
        // check if user already called Dispose() 
        // and throw ObjectDisposedException exception if he is trying 
        // to use already disposed object
        protected bool IsDisposed { get { return _bDisposed; } }
        protected void _CheckDisposed()
        {
            if (_bDisposed) { throw new ObjectDisposedException(GetType().FullName); }
        }
        ~OpenCleanerCacheEntry()
        {
            Dispose(false);
        }
        #endregion 

        #region IOpenCleanerCacheEntry Properties
        /// <summary>
        /// The file name when there is one, else the reference ID as text, which is empty for an
        /// entry with neither key.
        /// </summary>
        public string Name
		{
			get
			{
				if (string.IsNullOrEmpty(_fileName))
				{
					return $"{_referenceID}";
				}
				return _fileName;
			}
		}
        public Guid? ReferenceID
        {
            get { return _referenceID; }
        }
        public string FileName
		{
			get { return _fileName; }
		}
		public bool IsEmbedded
		{
			get { return(_referenceID != null && _fileName == null); }
		}
        #endregion

        #region Internal Members
        internal DataCleanRules DataCleaner
		{
			get
			{
				return _dataCleaner;
			}
			set
			{
				// Assigning the same object again raises no event, so handles count only real
				// instance swaps.
				if (!ReferenceEquals(value, _dataCleaner))
				{
					_dataCleaner = value;
					OnCleanerInstanceChanged();
				}
			}
		}
        internal int OpenCount { get { return _openCount; } }
        #endregion

        #region Events
        private EventHandler _eventCleanerInstanceChanged;
        internal event EventHandler CleanerInstanceChanged
        {
            add { _eventCleanerInstanceChanged += value; }
            remove { _eventCleanerInstanceChanged -= value; }
        }
        protected virtual void OnCleanerInstanceChanged()
        {
            _eventCleanerInstanceChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Internal Handle Methods
        internal void ScopeEnter()
        {
            _openCount++;
        }
        /// <summary>
        /// Once the count reaches zero the cache link is cleared, so further calls only clamp the
        /// count at zero and never remove the entry twice.
        /// </summary>
        internal void ScopeExit()
		{
            _openCount--;
			if (_openCount <= 0)
			{
				if (_cleanerCache != null)
				{
					_cleanerCache._RemoveCleaner(this);
				}
				_cleanerCache = null;
				_dataCleaner = null;
                _openCount = 0;
            }
		}
		/// <summary>
		/// Throws while any handle still holds the entry and a cleaner is loaded; an entry without
		/// a cleaner disposes quietly.
		/// </summary>
		private void _CloseCleaner()
		{
			if (_dataCleaner != null)
			{
				if (_openCount > 0)
				{
					throw new ApplicationException($"A '{GetType().Name}' is being disposed with an open instance.");
				}
                _dataCleaner = null;
            }
		}
        #endregion
    }
}
