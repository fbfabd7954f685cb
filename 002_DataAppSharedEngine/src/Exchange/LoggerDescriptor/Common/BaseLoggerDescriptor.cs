/*
 * Base for logger descriptors. It holds a name and location that are fixed at construction, a
 * container ID that can be changed, and a typed profile whose changes raise property
 * notifications. Subclasses build the actual log target in CreateLogger. The typed Equals and
 * GetHashCode compare only name and location, so profile and container ID play no part in them.
 */
using System;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Common;
using DataApp.Shared.Engine.Exchange.LoggerDescriptor.Interface;


namespace DataApp.Shared.Engine.Exchange.LoggerDescriptor.Common
{
    /// <summary>
    /// TProfile must be a reference type so the interface setter can use an "as" cast into it.
    /// </summary>
    public abstract class BaseLoggerDescriptor<TProfile> : NotificationObject, ILoggerDescriptor
        where TProfile : class, IBaseLoggerInstanceDescriptor
    {
        /// <summary>
        /// Freely settable and not part of equality or hashing.
        /// </summary>
        private Guid? _containerID;
        private readonly string _strName;
        private readonly string _strLocation;
        
        /// <summary>
        /// Single backing field shared by the typed Profile and the ILoggerDescriptor.Profile
        /// implementation.
        /// </summary>
        private TProfile _descriptorShared;

        protected BaseLoggerDescriptor(string strName, string strLocation)
        {
            _strName = strName;
            _strLocation = strLocation;
        }

        /// <inheritdoc />
        public Guid? ContainerID
        {
            get { return _containerID; }
            set { _containerID = value; }
        }

        /// <inheritdoc />
        public string Name
        {
            get { return _strName; }
        }

        /// <inheritdoc />
        public string Location
        {
            get { return _strLocation; }
        }

        /// <inheritdoc />
        public TProfile Profile
        {
            get { return _descriptorShared; }
            set { this.SetAndNotify(ref _descriptorShared, value); }
        }
        /// <inheritdoc />
        IBaseLoggerInstanceDescriptor ILoggerDescriptor.Profile
        {
            get { return _descriptorShared; }
            // A profile of any other type becomes null through the "as" cast, so assigning one
            // clears the profile instead of throwing. The name is passed explicitly so the
            // notification names Profile.
            set { this.SetAndNotify(ref _descriptorShared, value as TProfile, "Profile"); }
        }

        
        /// <inheritdoc />
        public abstract ILogTarget CreateLogger();

        #region Equality

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        /// <inheritdoc />
        public bool Equals(BaseLoggerDescriptor<TProfile> other)
        {
            // A null argument is never equal; the same instance is always equal, without comparing
            // fields.
            if (ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Ordinal, case-sensitive comparison, so "Log.txt" and "log.txt" are different
            // descriptors.
            return
                string.Equals(_strName, other._strName) &&
                string.Equals(_strLocation, other._strLocation);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // Null parts count as 0, and unchecked lets the multiply wrap on overflow instead
                // of throwing; for example, a null name and a null location hash to 0.
                return ((_strName != null ? _strName.GetHashCode() : 0) * 397) ^ (_strLocation != null ? _strLocation.GetHashCode() : 0);
            }
        }

        /// <inheritdoc />
        public static bool operator ==(BaseLoggerDescriptor<TProfile> left, BaseLoggerDescriptor<TProfile> right)
        {
            return Equals(left, right);
        }

        /// <inheritdoc />
        public static bool operator !=(BaseLoggerDescriptor<TProfile> left, BaseLoggerDescriptor<TProfile> right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
