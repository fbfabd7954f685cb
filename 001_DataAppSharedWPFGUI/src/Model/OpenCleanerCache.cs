/*
 * Keeps one shared entry per open cleaner, keyed by file name compared without case, by embedded
 * reference ID, or by nothing for unsaved cleaners wrapped directly. Each Wrap or Open call
 * returns a new OpenCleanerHandle, which raises the entry's open count. Disposing the handle
 * lowers the count, and the last one out removes the entry through _RemoveCleaner. Refresh methods
 * swap the cleaner instance inside an existing entry and raise a Mutate change, so every handle on
 * it sees the new instance.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.WPFGUI.Model.Interface;
using DataApp.Shared.Engine.Job.CleanerManagement;
using WelmeLio.Core.Collections.Events;
using WelmeLio.Core.Collections;
using System;
using System.Linq;
using System.Text;


namespace DataApp.Shared.WPFGUI.Model
{
    public class OpenCleanerCache : SyncableIndexedReadonly<IOpenCleanerCacheEntry>
	{
		public OpenCleanerCache()
			: base()
		{
		}
		/// <summary>
		/// A cleaner without a file name always gets a fresh entry with neither key, so later
		/// lookups cannot find it. For a known file name the existing entry takes the new instance
		/// and listeners get a Mutate for its index; otherwise a new entry is added.
		/// </summary>
		public OpenCleanerHandle Wrap(DataCleanRules dataCleaner)
		{
			OpenCleanerCacheEntry cacheEntry;

			if (string.IsNullOrEmpty(dataCleaner.FileName))
			{
				cacheEntry = new OpenCleanerCacheEntry(this);
				cacheEntry.DataCleaner = dataCleaner;
				_Add(cacheEntry);
			}
			else
			{
				int index = _FindIndex(dataCleaner.FileName);
				if (index == -1)
				{
					cacheEntry = new OpenCleanerCacheEntry(this, dataCleaner.FileName);
					cacheEntry.DataCleaner = dataCleaner;
					_Add(cacheEntry);
				}
				else
				{
					cacheEntry = this[index] as OpenCleanerCacheEntry;
					if (cacheEntry != null)
					{
						cacheEntry.DataCleaner = dataCleaner;
					}
					OnCollectionChanged(CollectionChangeAction.Mutate, index);
				}
			}
			return new OpenCleanerHandle(cacheEntry);
		}
		/// <summary>
		/// The factory runs only when no entry exists for the file name, so a second Open returns a
		/// handle on the instance already loaded.
		/// </summary>
		public OpenCleanerHandle Open(string fileName, Func<DataCleanRules> createCleaner)
		{
			OpenCleanerCacheEntry cacheEntry = _Find(fileName);
			if (cacheEntry == null)
			{
				cacheEntry = new OpenCleanerCacheEntry(this, fileName);
				cacheEntry.DataCleaner = createCleaner();
				_Add(cacheEntry);
			}
			return new OpenCleanerHandle(cacheEntry);
		}
		/// <summary>
		/// Dispatches on the reference's runtime type; any other kind of reference yields null.
		/// </summary>
		public OpenCleanerHandle Open(CleanerReference cleanerReference)
		{
            CleanerReferenceEmbedded embedded = cleanerReference as CleanerReferenceEmbedded;
            if (embedded != null) { return Open(embedded); }
            CleanerReferenceExternal external = cleanerReference as CleanerReferenceExternal;
            if (external != null) { return Open(external); }
            return null;
		}
		public OpenCleanerHandle Open(CleanerReferenceExternal cleanerReference)
        {
            OpenCleanerCacheEntry cacheEntry = _Find(cleanerReference.FileName);
            if (cacheEntry == null)
			{
                cacheEntry = new OpenCleanerCacheEntry(this, cleanerReference.FileName);
				cacheEntry.DataCleaner = cleanerReference.Open();
				_Add(cacheEntry);
			}
			return new OpenCleanerHandle(cacheEntry);
		}
		public OpenCleanerHandle Open(CleanerReferenceEmbedded cleanerReference)
        {
            OpenCleanerCacheEntry cacheEntry = _Find(cleanerReference.ID);
            if (cacheEntry == null)
            {
                cacheEntry = new OpenCleanerCacheEntry(this, cleanerReference.ID);
                cacheEntry.DataCleaner = cleanerReference.Open();
                _Add(cacheEntry);
            }
            return new OpenCleanerHandle(cacheEntry);
        }
		/// <summary>
		/// When an entry holds this ID, the loader supplies its new instance and a Mutate change is
		/// raised; with no such entry the loader never runs.
		/// </summary>
		public void RefreshEmbedded(CleanerReferenceEmbedded cleanerReference, Func<DataCleanRules> loadCleaner)
		{
			int index = _FindIndex(cleanerReference.ID);
			if (index != -1)
			{
				OpenCleanerCacheEntry cacheEntry = this[index] as OpenCleanerCacheEntry;
				if (cacheEntry != null)
				{
					cacheEntry.DataCleaner = loadCleaner();
				}
				OnCollectionChanged(CollectionChangeAction.Mutate, index);
			}
		}
		/// <summary>
		/// Same as RefreshEmbedded but keyed by file name, compared without case; the loader
		/// receives that file name.
		/// </summary>
		public void RefreshExternal(string fileName, Func<string, DataCleanRules> loadCleaner)
		{
			int index = _FindIndex(fileName);
			if (index != -1)
			{
				OpenCleanerCacheEntry cacheEntry = this[index] as OpenCleanerCacheEntry;
				if (cacheEntry != null)
				{
					cacheEntry.DataCleaner = loadCleaner(fileName);
				}
				OnCollectionChanged(CollectionChangeAction.Mutate, index);
			}
		}
        /// <summary>
        /// Only entries opened from an embedded reference carry a ReferenceID, so only those can be
        /// saved back here.
        /// </summary>
        public void SaveToReference(CleanerReference cleanerReference)
		{
            OpenCleanerCacheEntry openCleaner = _Find(cleanerReference.ID);
            if (openCleaner != null) { cleanerReference.Save(openCleaner.DataCleaner); }
        }
		/// <summary>
		/// Looks for any cached instance with the same ID as the given cleaner. Reports true on the
		/// first whose ChangeCount differs, for example 4 cached against 3 passed in.
		/// </summary>
		public bool HasChanged(DataCleanRules dataCleaner)
		{
            foreach (IOpenCleanerCacheEntry c in this)
            {
                OpenCleanerCacheEntry openCleaner = c as OpenCleanerCacheEntry;
				if (openCleaner != null && openCleaner.DataCleaner.ID == dataCleaner.ID)
				{
                    if (openCleaner.DataCleaner.ChangeCount != dataCleaner.ChangeCount) { return true; }
                }
            }

			return false;
		}

        #region Private Methods
        internal void _RemoveCleaner(OpenCleanerCacheEntry openCleaner)
		{
            _Remove(openCleaner);
		}
		private OpenCleanerCacheEntry _Find(string fileName)
		{
			return Find(handle =>
				string.Equals(handle.FileName, fileName, StringComparison.OrdinalIgnoreCase)
				) as OpenCleanerCacheEntry;
		}

        private OpenCleanerCacheEntry _Find(Guid referenceID)
        {
            return Find(handle =>
                handle.ReferenceID == referenceID
                ) as OpenCleanerCacheEntry;
        }
        private int _FindIndex(string fileName)
		{
			return FindIndex(handle =>
				string.Equals(handle.FileName, fileName, StringComparison.OrdinalIgnoreCase)
				);
		}
        private int _FindIndex(Guid referenceID)
        {
            return FindIndex(handle =>
                handle.ReferenceID == referenceID
                );
        }
		/// <summary>
		/// Builds one line per entry as "index: Name [OpenCount]", for example "0: rules.json [2]"
		/// for a file held by two handles.
		/// </summary>
		internal string _FormatList()
		{
			StringBuilder strBuilder = new StringBuilder();
			for (int i = 0; i < Count; i++)
			{
				OpenCleanerCacheEntry handle = this[i] as OpenCleanerCacheEntry;
				if (handle != null)
				{
					strBuilder.Append(i);
					strBuilder.Append(": ");
					strBuilder.Append(handle.Name);
					strBuilder.Append(" [");
					strBuilder.Append(handle.OpenCount);
					strBuilder.AppendLine("]");
				}
			}
			return strBuilder.ToString();
		}
        #endregion
    }
}
