using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace DataApp.Shared.Engine.DataLocation.Container.Model
{
	/// <summary>
	/// Plain data holder for one file entry; unset fields stay at an empty path, zero size and
	/// DateTime.MinValue.
	/// </summary>
	[SuppressMessage("ReSharper", "PropertyCanBeMadeInitOnly.Global")]
	public class FileRecord
	{
		#region Private Fields
		private long _lnSize;

		private string _strFullPath = string.Empty;

		private FileAttributes _faAttributes;

		private DateTime _dtCreationTime = DateTime.MinValue;
		private DateTime _dtLastAccessTime = DateTime.MinValue;
		private DateTime _dtLastWriteTime = DateTime.MinValue;
		#endregion
		#region Constructors/Destructors
		public FileRecord()
		{
		}

		#endregion
		#region Public Properties
		/// <summary>
		///   Gets the file name.
		/// </summary>
		public string Name => Path.GetFileName(_strFullPath);

		/// <summary>
		/// "C:\Data\a.txt" gives name "a.txt" and directory "C:\Data".
		/// </summary>
		public string Directory => Path.GetDirectoryName(_strFullPath);
		public string FullPath
		{
			get => _strFullPath;
			set => _strFullPath = value;
		}

		/// <summary>
		///   Gets or sets the size.
		/// </summary>		
		public long Size
		{
			get => _lnSize;
			set => _lnSize = value;
		}

		/// <summary>
		///   Gets or sets the creation time.
		/// </summary>
		public DateTime CreationTime
		{
			get => _dtCreationTime;
			set => _dtCreationTime = value;
		}

		/// <summary>
		///   Gets or sets the last access time.
		/// </summary>
		public DateTime LastAccessTime
		{
			get => _dtLastAccessTime;
			set => _dtLastAccessTime = value;
		}

		/// <summary>
		///   Gets or sets the last write time.
		/// </summary>
		public DateTime LastWriteTime
		{
			get => _dtLastWriteTime;
			set => _dtLastWriteTime = value;
		}

		/// <summary>
		///   Gets or sets the attributes.
		/// </summary>
		public virtual FileAttributes Attributes
		{
			// IsDirectory reads the field, not this property, so an override here does not change
			// it.
			get => _faAttributes;
			set => _faAttributes = value;
		}

		/// <summary>
		///   Returns true if the is a directory
		/// </summary>
		/// <returns></returns>
		public bool IsDirectory ( )
		{
			// Only the Directory bit counts: Directory combined with ReadOnly is still a
			// directory, and the default of no attributes is a file.
			return ( _faAttributes & FileAttributes.Directory ) != 0;
		}
		#endregion
	}
}
