/*
 * Binds a location to a local folder. The base class calls CreateStorage and CreateMonitor lazily,
 * and both receive the trimmed RootPath. IsValid checks that the folder exists on disk.
 */
using DataApp.Shared.Engine.DataLocation.Container.Implementation;
using DataApp.Shared.Engine.DataLocation.Location.Constant;
using DataApp.Shared.Engine.DataLocation.Location.Shared;
using DataApp.Shared.Engine.DataLocation.Monitor.Implimentation;
using DataApp.Shared.Engine.DataLocation.Monitor.Interface;
using System.IO;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataLocation.Location.Implimentation
{
	public class FileSystemLocation : LocationBase<FileSystemStorage> 
	{
		/// <summary>
		/// Leaves RootPath empty through the base constructor, so IsValid returns false for such an
		/// instance.
		/// </summary>
		private FileSystemLocation ( ) : base ( )
		{
		}

		#region Public Constructors
		public FileSystemLocation ( string rootPath ) : base ( rootPath )
		{
		}
		#endregion
		#region Protected Methods
		protected override void Dispose ( bool disposing )
		{
			base.Dispose ( disposing );
		}

		protected override FileSystemStorage CreateStorage ( ) => new FileSystemStorage ( RootPath );
		protected override IDeviceMonitor CreateMonitor ( ) => new FileSystemMonitor ( RootPath );

		#endregion

		#region Public Properties

		[XmlIgnore]
		public override LocationClass Class => LocationClass.FileSystemFolder;

		[XmlIgnore]
		public override string TypeName => "Local Folder";
		#endregion
		protected override string MakeLocationName ( )
		{
			// Used by the base Name getter when no name has been set; a root of C:\data gives
			// Path: 'C:\data'.
			return "Path: '" + RootPath + "'";
		}

		public override bool IsValid ( )
		{
			if ( string.IsNullOrEmpty ( RootPath ) )
			{
				return false;
			}

			return Directory.Exists ( RootPath );
		}
	}
}
