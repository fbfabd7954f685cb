using DataApp.Shared.Engine.DataLocation.Container.Interface;
using DataApp.Shared.Engine.DataLocation.Location.Constant;
using DataApp.Shared.Engine.DataLocation.Location.Interface;
using DataApp.Shared.Engine.DataLocation.Monitor.Interface;
using DataApp.Shared.Engine.DataLocation.Constant;
using System;
using System.Xml.Serialization;
using WelmeLio.Core.Common;

namespace DataApp.Shared.Engine.DataLocation.Location.Shared
{
	/// <summary>
	///   Base for a storage location
	/// </summary>
	public abstract class LocationBase<TStorage> : NotificationObject, ILocation, ILocationInt where TStorage : class, IDeviceStorage
	{
		/// <summary>
		/// Storage and monitor are created by the derived class on first access and then kept.
		/// </summary>
		private TStorage _storage;
		private IDeviceMonitor _monitor;
		#region Private Fields
		private bool _disposedValue;
		private LocationCollection _ruleElement;

		private Guid _guidID;
		private string _rootPath;
		private string _strName;

		/// <summary>
		/// Null means the index is not cached and is looked up in the owner on the next read.
		/// </summary>
		private int? _intIndex;

		#endregion

		#region Constructors/Destructors


		/// <summary>
		///   Initializes a new instance of the <see cref="LocationBase{TStorage}"></see> class.
		/// </summary>
		protected LocationBase ( )
		{
			_guidID = Guid.NewGuid ( );
			_rootPath = string.Empty;
			_strName = string.Empty;
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="LocationBase{TStorage}"></see> class.
		/// </summary>
		protected LocationBase ( string rootPath )
		{
			_guidID = Guid.NewGuid ( );
			// Trailing separators are trimmed so the root matches the monitor's trimmed root and
			// names built from it.
			_rootPath = rootPath.TrimEnd ( Common.PathSeparators );
			_strName = string.Empty;
		}

		/// <summary >
		///   Initializes a new instance of the <see cref="LocationBase{TStorage}"></see> class.
		/// </summary>
		/// <param name="ruleCopy" ></param>
		protected LocationBase ( LocationBase<TStorage> ruleCopy )
		{
			// A copy gets a new ID, so it is a separate location; storage, monitor, owner and
			// index are not copied.
			_guidID = Guid.NewGuid ( );
			_rootPath = ruleCopy._rootPath;
			_strName = ruleCopy._strName;
		}

		~LocationBase ( )
		{
			Dispose ( false );
		}

		/// <summary >
		///   Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing" ><c >true</c > to release both managed and unmanaged resources; <c >false</c > to release only unmanaged resources.</param>
		protected virtual void Dispose ( bool disposing )
		{
			if ( !_disposedValue )
			{
				// The monitor is disposed only on an explicit Dispose; from the finalizer it is
				// left alone, as it may already have been finalized. Storage is never disposed
				// here.
				if ( disposing )
				{
					if ( _monitor != null )
					{
						_monitor.Dispose ( );
						_monitor = null;
					}
				}

				_disposedValue = true;
			}
		}

		/// <summary >Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
		public void Dispose ( )
		{
			Dispose ( true );
			GC.SuppressFinalize ( this );
		}
		#endregion

		#region Public Methods
		#endregion

		#region Properties
		/// <summary>
		///   Gets the one-based index in the owning collection
		/// </summary>
		[XmlIgnore]
		public int Index
		{
			get
			{
				if ( _intIndex == null )
				{
					// Needs an owner; without one this throws. IndexOf is zero-based and -1 when
					// absent, so the first item reports 1 and an absent one reports 0.
					_intIndex = _ruleElement.IndexOf ( this );
				}

				return _intIndex.GetValueOrDefault ( ) + 1;
			}
		}

		/// <summary>
		///   Gets the storage
		/// </summary>
		[XmlIgnore]
		public TStorage Storage
		{
			get
			{
				if ( _storage is null )
				{
					_storage = CreateStorage ( );
				}
				return _storage;
			}
		}

		IDeviceStorage ILocation.Storage => Storage;

		/// <summary>
		///   Gets the change monitor
		/// </summary>
		[XmlIgnore]
		public IDeviceMonitor Monitor
		{
			get
			{
				if ( _monitor is null )
				{
					// For a folder location this starts watching at once, so the first read of
					// Monitor begins change tracking.
					_monitor = CreateMonitor ( );
				}

				return _monitor;
			}
		}

		IDeviceMonitor ILocation.Monitor => Monitor;
		/// <summary>
		///   Unique ID Guid
		/// </summary>
		public Guid ID
		{
			get => _guidID;
			private set => _guidID = value;
		}

		/// <summary>
		///   Root path of the location
		/// </summary>
		public string RootPath
		{
			get => _rootPath;
			private set => SetAndNotify ( ref _rootPath, value );
		}

		[XmlIgnore]
		public abstract LocationClass Class { get; }

		[XmlIgnore]
		public abstract string TypeName { get; }

		/// <summary>
		///   Display name of the location
		/// </summary>
		public string Name
		{
			get
			{
				// An empty name is replaced by a generated one and stored; setting Name to empty
				// makes it regenerate on the next read.
				if ( string.IsNullOrEmpty ( _strName ) )
				{
					_strName = MakeLocationName ( );
				}
				return _strName;
			}
			set => SetAndNotify ( ref _strName, value );
		}
		#endregion

		#region Private Methods
		protected virtual string MakeLocationName ( )
		{
			return TypeName + " Location";
		}

		protected abstract TStorage CreateStorage ( );
		protected abstract IDeviceMonitor CreateMonitor ( );


		/// <summary >
		///   Tests to see if the location is valid ( that the files exist )
		/// </summary>
		/// <returns></returns>
		public virtual bool IsValid ( )
		{
			// The base only requires a root path; derived classes add checks such as the folder
			// existing.
			return ( string.IsNullOrEmpty ( _rootPath ) == false );
		}

		/// <summary >
		///   Clears the current index making it get retreived when needed
		/// </summary>
		void ILocationInt.ResetIndex ( )
		{
			// Raises a change only when a cached index is dropped, so items whose Index was never
			// read stay silent.
			if ( _intIndex != null )
			{
				_intIndex = null;
				RaisePropertyChanged ( nameof ( Index ) );
			}
		}

		/// <summary >
		///   Sets the owner
		/// </summary>
		/// <param name="ruleElement" >The owning collection</param>
		void ILocationInt.SetOwner ( LocationCollection ruleElement )
		{
			_ruleElement = ruleElement;
		}

		#endregion
	}
}
