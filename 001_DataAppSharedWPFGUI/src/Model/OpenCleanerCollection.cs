/*
 * Keeps one shared entry per cleaner file name (matched case-insensitively) or per embedded
 * reference ID, and hands callers a new OpenCleanerHandle on it for each Open or Wrap. Open and
 * Wrap reuse a matching entry or create and append one; the Refresh methods replace a found
 * entry's rules and raise Replace; SaveToReference writes an entry's rules back. Every
 * collection-change notification increments ChangeCount, and adds and removes also raise Count.
 * Entries leave only through the internal _Remove, which drops the entry, notifies listeners, then
 * disposes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using DataStream.Engine.Job.CleanerManagement;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.WPFGUI.Model.Interface;
using WelmeLio.Core.Common;

namespace DataApp.Shared.WPFGUI.Model
{
	public class OpenCleanerCollection : NotificationObject, IEnumerable<IOpenCleaner>, INotifyCollectionChanged
	{
		/// <summary>
		/// Entries in insertion order; positions here are the indices reported in Add and Remove
		/// notifications.
		/// </summary>
		private readonly List<OpenCleaner> _lstItems = new List<OpenCleaner>();
		private int _intChangeCount = 0; // Must be incremented with every change to the indices

		public OpenCleanerCollection()
		{
		}

		#region Properties

		public int Count
		{
			get { return _lstItems.Count; }
		}
		
		/// <summary>
		/// Advances on Add, Remove and Replace alike, because each OnCollectionChanged overload
		/// increments it even when no handler is attached.
		/// </summary>
		public int ChangeCount
		{
			get { return _intChangeCount; }
		}
		
		#endregion

		#region Indexers

		/// <summary>
		/// Exposes entries only as IOpenCleaner; an out-of-range index throws from the underlying
		/// List.
		/// </summary>
		public IOpenCleaner this[int index]
		{
			get { return _lstItems[index]; }
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator<IOpenCleaner> GetEnumerator()
		{
			return ((IEnumerable<IOpenCleaner>)_lstItems).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _lstItems.GetEnumerator();
		}

		#endregion

		#region Functions

		/// <summary>
		/// Rules with a null or empty file name always get a fresh entry, so wrapping two unnamed
		/// rule sets gives two entries. A named match has its rules overwritten, unlike Open, and
		/// raises Replace with the same entry as old and new item.
		/// </summary>
		public OpenCleanerHandle Wrap(DataCleanRules dataCleaner)
		{
			OpenCleaner cleaner;
			if (String.IsNullOrEmpty(dataCleaner.FileName))
			{
				// Create a bogus cleanerRules
				cleaner = new OpenCleaner(this);
				cleaner.DataCleaner = dataCleaner;

				_Add(cleaner);
			}
			else
			{
				cleaner = _Find(dataCleaner.FileName);
				if (cleaner == null)
				{
					cleaner = new OpenCleaner(this, dataCleaner.FileName);
					cleaner.DataCleaner = dataCleaner;

					_Add(cleaner);
				}
				else
				{
					// possible for changes to be notification (e.g.  single selection grid within property grid, but otherwise heavy overkill)
					cleaner.DataCleaner = dataCleaner;
					OnCollectionChanged(NotifyCollectionChangedAction.Replace, cleaner, cleaner);
				}
			}

			return new OpenCleanerHandle(cleaner);
		}

		/// <summary>
		/// The factory runs only when no entry with this file name exists; an existing entry keeps
		/// its current rules.
		/// </summary>
		public OpenCleanerHandle Open(string fileName, Func<DataCleanRules> createCleaner)
		{
			OpenCleaner cleaner = _Find(fileName);
			if (cleaner == null)
			{
				cleaner = new OpenCleaner(this, fileName);
				cleaner.DataCleaner = createCleaner();

				_Add(cleaner);
			}

			return new OpenCleanerHandle(cleaner);
		}

		/// <summary>
		/// Embedded is tested before external; any other reference type returns null with no entry
		/// created.
		/// </summary>
		public OpenCleanerHandle Open(CleanerReference cleanerReference)
		{
			if (cleanerReference is CleanerReferenceEmbedded)
				return Open((CleanerReferenceEmbedded)cleanerReference);
			if (cleanerReference is CleanerReferenceExternal)
				return Open((CleanerReferenceExternal)cleanerReference);

			// We shouldn't get here!
			return null;
		}

		/// <summary>
		/// cleanerReference.Open() is called only when no entry with that file name exists.
		/// </summary>
		public OpenCleanerHandle Open(CleanerReferenceExternal cleanerReference)
		{
			OpenCleaner cleaner = _Find(cleanerReference.FileName);
			if (cleaner == null)
			{
				cleaner = new OpenCleaner(this, cleanerReference.FileName);
				cleaner.DataCleaner = cleanerReference.Open();

				_Add(cleaner);
			}

			return new OpenCleanerHandle(cleaner);
		}

		/// <summary>
		/// Keyed by ID rather than file name, so embedded cleaners share an entry per reference ID.
		/// </summary>
		public OpenCleanerHandle Open(CleanerReferenceEmbedded cleanerReference)
		{
			OpenCleaner cleaner = _Find(cleanerReference.ID);
			if (cleaner == null)
			{
				cleaner = new OpenCleaner(this, cleanerReference.ID);
				cleaner.DataCleaner = cleanerReference.Open();

				_Add(cleaner);
			}
			return new OpenCleanerHandle(cleaner);
		}

		/// <summary>
		/// With no entry for the ID, the loader is not called and nothing is raised.
		/// </summary>
		public void RefreshEmbedded(CleanerReferenceEmbedded cleanerReference, Func<DataCleanRules> loadCleaner)
		{
			OpenCleaner cleaner = _Find(cleanerReference.ID);

			if (cleaner != null)
			{
				cleaner.DataCleaner = loadCleaner();

				// possible for changes to be notification (e.g.  single selection grid within property grid, but otherwise heavy overkill)
				OnCollectionChanged(NotifyCollectionChangedAction.Replace, cleaner, cleaner);
			}
		}

		/// <summary>
		/// The loader receives the file name and runs only when a matching entry exists.
		/// </summary>
		public void RefreshExternal(string fileName, Func<string, DataCleanRules> loadCleaner)
		{
			OpenCleaner cleaner = _Find(fileName);

			if (cleaner != null)
			{
				cleaner.DataCleaner = loadCleaner(fileName);

				// possible for changes to be notification (e.g.  single selection grid within property grid, but otherwise heavy overkill)
				OnCollectionChanged(NotifyCollectionChangedAction.Replace, cleaner, cleaner);
			}
		}


		/// <summary>
		/// Looks up by cleanerReference.ID for any reference type, so it finds only an entry whose
		/// ReferenceID equals that ID; with none, nothing is saved.
		/// </summary>
		public void SaveToReference(CleanerReference cleanerReference)
		{
			OpenCleaner cleaner = _Find(cleanerReference.ID);

			if (cleaner != null)
			{
				cleanerReference.Save(cleaner.DataCleaner);
			}
		}

		#endregion


		#region Change Notification 

		private event NotifyCollectionChangedEventHandler _collectionChanged;

		/// <summary>
		/// Public accessors over the private backing event, which the OnCollectionChanged overloads
		/// raise.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add { _collectionChanged += value; }
			remove { _collectionChanged -= value; }
		}

		/// <summary>
		/// Item-less form, such as a reset notification.
		/// </summary>
		protected virtual void OnCollectionChanged(NotifyCollectionChangedAction changeAction)
		{
			_intChangeCount++;
			
			if (_collectionChanged != null)
			{
				NotifyCollectionChangedEventArgs ea = new NotifyCollectionChangedEventArgs(changeAction);
				_collectionChanged(this, ea);
			}
		}

		/// <summary>
		/// Used for Replace; Wrap and the Refresh methods pass the same entry as old and new item.
		/// </summary>
		protected virtual void OnCollectionChanged(NotifyCollectionChangedAction changeAction, IOpenCleaner valueOld, IOpenCleaner valueNew)
		{
			_intChangeCount++;
			
			if (_collectionChanged != null)
			{
				NotifyCollectionChangedEventArgs ea = new NotifyCollectionChangedEventArgs(changeAction, valueOld, valueNew);
				_collectionChanged(this, ea);
			}
		}

		/// <summary>
		/// Used for Add and Remove with the item's list position.
		/// </summary>
		protected virtual void OnCollectionChanged(NotifyCollectionChangedAction changeAction, IOpenCleaner value, int intIndex)
		{
			_intChangeCount++;
			
			if (_collectionChanged != null)
			{
				// argument is value and new index (-1 = unknown)
				NotifyCollectionChangedEventArgs ea = new NotifyCollectionChangedEventArgs(changeAction, value, intIndex);
				_collectionChanged(this, ea);
			}
		}

		#endregion

		/// <summary>
		/// OrdinalIgnoreCase, so "A.clean" and "a.CLEAN" resolve to one entry; the first match in
		/// list order wins.
		/// </summary>
		private OpenCleaner _Find(string fileName)
		{
			return _lstItems.Find(handle => String.Equals(handle.FileName, fileName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// ReferenceID is nullable, so entries with no ID never match a Guid here.
		/// </summary>
		private OpenCleaner _Find(Guid referenceID)
		{
			return _lstItems.Find(handle => handle.ReferenceID == referenceID);
		}

		/// <summary>
		/// Appends at the end: with 3 entries the new one gets index 3, which is reported in the
		/// Add notification before Count is raised.
		/// </summary>
		private int _Add(OpenCleaner value)
		{
			int intIndex = _lstItems.Count;
			_lstItems.Insert(intIndex, value);
			
			OnCollectionChanged(NotifyCollectionChangedAction.Add, value, intIndex);
			
			RaisePropertyChanged("Count");
			
			return intIndex;
		}

		/// <summary>
		/// Returns false without any notification when the entry is not in the list.
		/// </summary>
		internal bool _Remove(OpenCleaner cleanerRules)
		{
			int intIndex = _lstItems.IndexOf(cleanerRules);
			if (intIndex != -1)
			{
				_RemoveAt(intIndex);
				return true;
			}

			return false;
		}

		private void _RemoveAt(int intIndex)
		{
			IOpenCleaner fileHandle = _lstItems[intIndex];

			// Remove the item first as the handler will try to save data and possibly close the document
			_lstItems.RemoveAt(intIndex);

			// Listeners see the list without the item; the index is where it stood.
			OnCollectionChanged(NotifyCollectionChangedAction.Remove, fileHandle, intIndex);

			// Disposed only after listeners have run, so handlers can still read the entry during
			// the Remove event.
			fileHandle.Dispose();
			
			RaisePropertyChanged("Count");
		}

		#region Diagnostics Related

		/// <summary>
		/// One line per entry as index, name and open count, e.g. "0: Orders [2]".
		/// </summary>
		internal string _FormatList()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < _lstItems.Count; i++)
			{
				OpenCleaner cleaner = _lstItems[i];

				sb.Append(i);
				sb.Append(": ");
				sb.Append(cleaner.Name);
				sb.Append(" [");
				sb.Append(cleaner.OpenCount);
				sb.AppendLine("]");
			}

			return sb.ToString();
		}

		#endregion
	}

}
