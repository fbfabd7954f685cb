/*
 * Gives a caller scoped access to a cached cleaner: creating a handle raises the entry's open
 * count, and disposing lowers it once. After that the handle is invalid and returns no cleaner.
 * While held, the handle counts how often the entry's instance was replaced.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.WPFGUI.Model.Interface;
using System;


namespace DataApp.Shared.WPFGUI.Model
{
    public class OpenCleanerHandle : IDisposable
	{
        #region Fields
        private OpenCleanerCacheEntry _cacheEntry;
		private int _instanceChangeCount = 0;
		#endregion

		#region Constructor
		internal OpenCleanerHandle(OpenCleanerCacheEntry cacheEntry)
		{
			_cacheEntry = cacheEntry;
			_cacheEntry.ScopeEnter();
			_cacheEntry.CleanerInstanceChanged += _CleanerInstanceChanged;
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			if (_cacheEntry != null)
			{
				_cacheEntry.ScopeExit();
                _cacheEntry.CleanerInstanceChanged -= _CleanerInstanceChanged;
                _cacheEntry = null;
			}
		}
        #endregion 

        #region Properties

        public bool IsValid
        {
			get { return _cacheEntry != null; }
        }

        public IOpenCleanerCacheEntry CacheEntry
        {
			get { return _cacheEntry; }
        }
        public DataCleanRules DataCleaner
        {
			get { return _cacheEntry?.DataCleaner; }
        }
		public int InstanceChangeCount { get { return _instanceChangeCount; } }
		/// <summary>
		/// Adds instance swaps to the current cleaner's ChangeCount, so a refresh to a fresh
		/// instance still moves the total. For example, five edits then one swap gives 1 + 0
		/// instead of 0 + 5.
		/// </summary>
		public int TotalChangeCount 
		{
			get 
			{
				if (_cacheEntry != null) { return (_instanceChangeCount + _cacheEntry.DataCleaner.ChangeCount); }
                return _instanceChangeCount;
			} 
		}
		#endregion

        #region Public Methods
        /// <summary>
        /// The clone is a separate open reference and must be disposed on its own.
        /// </summary>
        public OpenCleanerHandle Clone()
        {
            return new OpenCleanerHandle(_cacheEntry);
        }
        #endregion 

        #region Private Methods
        private void _CleanerInstanceChanged(object sender, EventArgs e)
		{
			_instanceChangeCount++;
		}

		#endregion
	}
}
