/*
 * Watches the root folder and all its subfolders through a FileSystemWatcher. Each create, delete,
 * rename or change event becomes a changed folder recorded by the base, followed by a
 * ChangeDetected notification. Watcher events can arrive on thread-pool threads, and the base
 * guards its folder set with a lock.
 */
using DataApp.Shared.Engine.DataLocation.Monitor.Shared;
using System.IO;
using System.Security.Permissions;

namespace DataApp.Shared.Engine.DataLocation.Monitor.Implimentation
{
	public class FileSystemMonitor : DeviceMonitorBase
	{
		#region Private Fields
		private FileSystemWatcher _fileSystemWatcher;
		#endregion
		#region Constructors/Destructors
		public FileSystemMonitor ( string rootPath ) : base ( rootPath )
		{
			// Creating the watcher throws when RootPath is empty or is not an existing directory.
			_fileSystemWatcher = new FileSystemWatcher ( RootPath );
			// Only name and creation-time changes are reported, so edits that change only content
			// or size raise no Changed event.
			_fileSystemWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.CreationTime;

			_fileSystemWatcher.Changed += OnChanged;
			_fileSystemWatcher.Created += OnCreated;
			_fileSystemWatcher.Deleted += OnDeleted;
			_fileSystemWatcher.Renamed += OnRenamed;
			_fileSystemWatcher.Error += OnError;

			_fileSystemWatcher.IncludeSubdirectories = true;
			_fileSystemWatcher.EnableRaisingEvents = true;
		}
		#region Protected Methods
		/// <summary >
		///   Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing" ><c >true</c > to release both managed and unmanaged resources; <c >false</c > to release only unmanaged resources.</param>
		protected override void Dispose ( bool disposing )
		{
			if ( _fileSystemWatcher != null )
			{
				_fileSystemWatcher.Changed -= OnChanged;
				_fileSystemWatcher.Created -= OnCreated;
				_fileSystemWatcher.Deleted -= OnDeleted;
				_fileSystemWatcher.Renamed -= OnRenamed;
				_fileSystemWatcher.Error -= OnError;

				// Handlers are detached first, then the watcher is disposed and cleared, so a
				// repeated Dispose skips this block.
				_fileSystemWatcher.Dispose ( );
				_fileSystemWatcher = null;
			}

			base.Dispose ( disposing );
		}
		#endregion
		#region Events
		#endregion
		#region Private Methods
		private void OnChanged ( object sender, FileSystemEventArgs e )
		{
			if ( e.ChangeType != WatcherChangeTypes.Changed )
			{
				return;
			}

			_ = sender;
			AddFileName ( e.FullPath );
			OnChangeDetected ( );
		}

		private void OnCreated ( object sender, FileSystemEventArgs e )
		{
			_ = sender;
			AddFileName ( e.FullPath );
			OnChangeDetected ( );
		}

		private void OnDeleted ( object sender, FileSystemEventArgs e )
		{
			_ = sender;
			AddFileName ( e.FullPath );
			OnChangeDetected ( );
		}

		private void OnRenamed ( object sender, RenamedEventArgs e )
		{
			_ = sender;
			// A rename can move an item between folders, so both the old and the new parent folder
			// are recorded.
			AddFileName ( e.OldFullPath );
			AddFileName ( e.FullPath );
			OnChangeDetected ( );

		}

		private void OnError ( object sender, ErrorEventArgs e )
		{
			// Events may have been lost, so the root is recorded and ChangeDetected is raised.
			_ = sender;
			_ = e;
			// The trailing separator makes the base record the root itself, which
			// GetChangedFolders reports as an empty string.
			AddFileName ( RootPath + Path.DirectorySeparatorChar );
			OnChangeDetected ( );
		}
		#endregion
		#endregion
	}
}
