/*
 * Collects the folders touched by change events and hands them out in batches. Subclasses call
 * AddFileName and OnChangeDetected. A consumer calls GetChangedFolders, which returns the pending
 * folders relative to the root and empties the set. Every access to the set is locked, so adding
 * and reading may run on different threads.
 */
using DataApp.Shared.Engine.DataLocation.Constant;
using DataApp.Shared.Engine.DataLocation.Monitor.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataApp.Shared.Engine.DataLocation.Monitor.Shared
{
	public abstract class DeviceMonitorBase : IDeviceMonitor
	{
		#region Private Fields
		/// <summary>
		/// Case-insensitive, so repeated events in one folder collapse into a single entry.
		/// </summary>
		private readonly HashSet<string> _setChangedFolders = new HashSet<string> ( StringComparer.CurrentCultureIgnoreCase );
		private bool _disposedValue;
		private readonly string _rootPath;
		#endregion
		#region Constructors/Destructors
		protected DeviceMonitorBase ( string rootPath )
		{
			// Trailing separator characters are trimmed so that the root length RemoveRoot strips
			// matches the stored paths.
			_rootPath = rootPath.TrimEnd ( Common.PathSeparators );
		}

		~DeviceMonitorBase ( )
		{
			Dispose ( false );
		}
		#region Protected Methods

		/// <summary >Releases unmanaged and - optionally - managed resources.</summary>
		/// <param name="disposing" ><c >true</c > to release both managed and unmanaged resources; <c >false</c > to release only unmanaged resources.</param>
		protected virtual void Dispose ( bool disposing )
		{
			if ( !_disposedValue )
			{
				_disposedValue = true;
			}
		}
		#endregion
		#endregion
		#region Public Methods

		/// <summary >Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
		public void Dispose ( )
		{
			Dispose ( true );
			GC.SuppressFinalize ( this );
		}
		#region IDeviceMonitor Members
		public string RootPath => _rootPath;
		public bool HasChanges { get { lock ( _setChangedFolders ) { return _setChangedFolders.Count > 0; } } }

		public List<string> GetChangedFolders ( )
		{
			lock ( _setChangedFolders )
			{
				if ( _setChangedFolders.Count == 0 )
				{
					// Returns null, not an empty list, when nothing has changed.
					return null;
				}

				// Full paths are sorted first and then made relative; with root C:\data, the
				// folder C:\data\sub\x becomes sub\x.
				var lstChangeFolders = ( from folder in ( from folder in _setChangedFolders
														  orderby folder
														  select folder )
										select RemoveRoot ( folder ) ).ToList ( );
				_setChangedFolders.Clear ( );

				return lstChangeFolders;
			}
		}
		#endregion
		#endregion
		#region Events
		public event EventHandler ChangeDetected;
		#endregion
		#region Protected Methods
		protected virtual void OnChangeDetected ( )
		{
			ChangeDetected?.Invoke ( this, EventArgs.Empty );
		}
		#endregion
		#region Private Methods
		protected void AddFileName ( string fileName )
		{
			// Only the parent folder is kept. A root path such as C:\ gives null, which RemoveRoot
			// maps to an empty string.
			var strFolder = System.IO.Path.GetDirectoryName ( fileName );
			lock ( _setChangedFolders ) { _setChangedFolders.Add ( strFolder ); }
		}

		private string RemoveRoot ( string fullPath )
		{
			if ( string.IsNullOrEmpty ( fullPath ) )
			{
				return string.Empty;
			}

			return fullPath.Remove ( 0, _rootPath.Length ).Trim ( Common.PathSeparators );
		}
		#endregion
	}
}
